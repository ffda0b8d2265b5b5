/*
 * Declares a type built from a password and bit-size option, mapping byte arrays to byte arrays.
 */
namespace Rennevio {
	
	public class AESEncryptor {
		public AESEncryptor(string password, EncryptionOptions.AESBits bits) { }
		public byte[] Decrypt(byte[] data) { return null; }
		public byte[] Encrypt(byte[] data) { return null; }
	}
}
