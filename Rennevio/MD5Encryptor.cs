/*
 * Declares a single method that takes a text string and returns a string.
 */
namespace Rennevio {
	
	public class MD5Encryptor {
		public string GetMD5(string text) {
			return "";
		}
	}
}
