// Stand-in for Easy Save 2's ES2: each key is kept as its own file in the data folder
// (Engine.DataPath), as plain invariant-culture text: the first line names the kind of value, the
// lines after it hold the value. bool, int, float, string, Vector3, arrays and lists of those, and
// Texture2D (its image bytes, PNG, in base64) round-trip exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	// ---------------------------------------------------------------- saving

	/// <summary>Saves a single value, or an array of values, under the key.</summary>
	public static void Save<T>(T value, string key)
	{
		object boxed = value;
		Type type = boxed != null ? boxed.GetType() : typeof(T);
		if (type.IsArray)
		{
			Type elementType = type.GetElementType();
			WriteMany(key, KindOf(elementType) + "[]", elementType, (IList)boxed);
			return;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type elementType = type.GetGenericArguments()[0];
			WriteMany(key, "List<" + KindOf(elementType) + ">", elementType, (IList)boxed);
			return;
		}
		string kind = KindOf(type);
		WriteFile(key, kind + "\n" + Format(boxed, kind) + "\n");
	}

	/// <summary>Saves a list under the key.</summary>
	public static void Save<T>(List<T> value, string key)
	{
		WriteMany(key, "List<" + KindOf(typeof(T)) + ">", typeof(T), value);
	}

	static void WriteMany(string key, string tag, Type elementType, IList values)
	{
		if (values == null) throw new ArgumentNullException("value", "ES2 cannot save a null array or list (key '" + key + "')");
		string kind = KindOf(elementType);
		StringBuilder text = new StringBuilder();
		text.Append(tag).Append('\n');
		text.Append(values.Count.ToString(Invariant)).Append('\n');
		foreach (object item in values) text.Append(Format(item, kind)).Append('\n');
		WriteFile(key, text.ToString());
	}

	static void WriteFile(string key, string text)
	{
		Directory.CreateDirectory(Engine.DataPath);
		File.WriteAllText(PathOf(key), text, new UTF8Encoding(false));
	}

	// ---------------------------------------------------------------- loading

	/// <summary>Loads a single value (or an array, when T is one); a missing key logs a line and
	/// gives default(T).</summary>
	public static T Load<T>(string key)
	{
		if (typeof(T).IsArray)
		{
			Type elementType = typeof(T).GetElementType();
			IList many = ReadMany(key, elementType);
			if (many == null) return default(T);
			Array array = Array.CreateInstance(elementType, many.Count);
			many.CopyTo(array, 0);
			return (T)(object)array;
		}
		string[] lines = ReadLines(key);
		if (lines == null) return default(T);
		string kind = KindOf(typeof(T));
		if (lines.Length < 2 || lines[0] != kind)
		{
			Debug.Log("ES2: the data under key '" + key + "' is '" + lines[0] + "', not " + kind + "; returning the default");
			return default(T);
		}
		object value = Parse(lines[1], kind, key);
		return value == null ? default(T) : (T)value;
	}

	/// <summary>Loads an array saved as an array or a list; a missing key logs a line and gives null.</summary>
	public static T[] LoadArray<T>(string key)
	{
		IList many = ReadMany(key, typeof(T));
		if (many == null) return null;
		T[] array = new T[many.Count];
		many.CopyTo(array, 0);
		return array;
	}

	/// <summary>Loads a list saved as an array or a list; a missing key logs a line and gives null.</summary>
	public static List<T> LoadList<T>(string key)
	{
		IList many = ReadMany(key, typeof(T));
		if (many == null) return null;
		List<T> list = new List<T>(many.Count);
		foreach (object item in many) list.Add((T)item);
		return list;
	}

	static IList ReadMany(string key, Type elementType)
	{
		string[] lines = ReadLines(key);
		if (lines == null) return null;
		string kind = KindOf(elementType);
		int count;
		if ((lines[0] != kind + "[]" && lines[0] != "List<" + kind + ">") || lines.Length < 2
			|| !int.TryParse(lines[1], NumberStyles.Integer, Invariant, out count) || count < 0 || lines.Length < 2 + count)
		{
			Debug.Log("ES2: the data under key '" + key + "' is not an array or list of " + kind + "; returning the default");
			return null;
		}
		IList values = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
		for (int i = 0; i < count; i++)
		{
			object item = Parse(lines[2 + i], kind, key);
			if (item == null && elementType.IsValueType) return null;
			values.Add(item);
		}
		return values;
	}

	static string[] ReadLines(string key)
	{
		string path = PathOf(key);
		if (!File.Exists(path))
		{
			Debug.Log("ES2: nothing saved under key '" + key + "'; returning the default");
			return null;
		}
		string text = File.ReadAllText(path, Encoding.UTF8);
		if (text.EndsWith("\n")) text = text.Substring(0, text.Length - 1);
		return text.Split('\n');
	}

	// ---------------------------------------------------------------- keys

	public static bool Exists(string key)
	{
		return File.Exists(PathOf(key));
	}

	public static void Delete(string key)
	{
		string path = PathOf(key);
		if (File.Exists(path)) File.Delete(path);
	}

	/// <summary>The file that holds a key: letters, digits and '-' are kept, every other byte of the
	/// key's UTF-8 becomes _XX, so two keys never share a file.</summary>
	internal static string PathOf(string key)
	{
		if (key == null) throw new ArgumentNullException("key");
		StringBuilder name = new StringBuilder("ES2_");
		foreach (byte b in Encoding.UTF8.GetBytes(key))
		{
			char c = (char)b;
			if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-') name.Append(c);
			else name.Append('_').Append(b.ToString("X2", Invariant));
		}
		string safe = name.ToString();
		if (safe.Length > 180)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			safe = safe.Substring(0, 100) + "_" + Convert.ToHexString(hash);
		}
		return Path.Combine(Engine.DataPath, safe + ".txt");
	}

	// ---------------------------------------------------------------- values

	static string KindOf(Type type)
	{
		if (type == typeof(bool)) return "bool";
		if (type == typeof(int)) return "int";
		if (type == typeof(float)) return "float";
		if (type == typeof(string)) return "string";
		if (type == typeof(Vector3)) return "Vector3";
		if (type == typeof(Texture2D) || type == typeof(Texture)) return "Texture2D";
		throw new NotSupportedException("ES2 stand-in cannot save or load a " + type.Name);
	}

	static string Format(object value, string kind)
	{
		switch (kind)
		{
			case "bool": return (bool)value ? "true" : "false";
			case "int": return ((int)value).ToString(Invariant);
			case "float": return FormatFloat((float)value);
			case "string": return JsonSerializer.Serialize((string)value);
			case "Vector3":
				Vector3 v = (Vector3)value;
				return FormatFloat(v.x) + " " + FormatFloat(v.y) + " " + FormatFloat(v.z);
			default:
				Texture2D texture = value as Texture2D;
				if (texture == null) throw new ArgumentNullException("value", "ES2 cannot save a null or non-Texture2D texture");
				return Convert.ToBase64String(texture.EncodeToPNG());
		}
	}

	static string FormatFloat(float f) { return f.ToString("R", Invariant); }

	static float ParseFloat(string s) { return float.Parse(s, NumberStyles.Float, Invariant); }

	static object Parse(string line, string kind, string key)
	{
		try
		{
			switch (kind)
			{
				case "bool":
					if (line == "true") return true;
					if (line == "false") return false;
					throw new FormatException("'" + line + "' is not true or false");
				case "int": return int.Parse(line, NumberStyles.Integer, Invariant);
				case "float": return ParseFloat(line);
				case "string": return JsonSerializer.Deserialize<string>(line);
				case "Vector3":
					string[] parts = line.Split(' ');
					return new Vector3(ParseFloat(parts[0]), ParseFloat(parts[1]), ParseFloat(parts[2]));
				default:
					Texture2D texture = new Texture2D(1, 1);
					if (!texture.LoadImage(Convert.FromBase64String(line)))
					{
						Debug.Log("ES2: the image under key '" + key + "' could not be decoded");
						return null;
					}
					texture.name = key;
					return texture;
			}
		}
		catch (Exception e)
		{
			// ArgumentException: SkiaSharp finds no codec for the image bytes
			if (e is FormatException || e is IndexOutOfRangeException || e is JsonException || e is OverflowException || e is ArgumentException)
			{
				Debug.Log("ES2: the data under key '" + key + "' could not be read (" + e.Message + ")");
				return null;
			}
			throw;
		}
	}
}
