// Stand-in for SysFont's SysFontText: a text drawn with the device's system font. Nothing is
// drawn; the text and its colour are kept for the game and the tests to read.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	// serialized, so Instantiate's copy keeps them as the engine's would
	[SerializeField] string text = "";
	[SerializeField] Color fontColor = new Color(1f, 1f, 1f, 1f);

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color FontColor
	{
		get { return fontColor; }
		set { fontColor = value; }
	}
}
