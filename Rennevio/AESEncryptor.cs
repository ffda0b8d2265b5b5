namespace Rennevio {
	
	public class AESEncryptor {
		public AESEncryptor(string password, EncryptionOptions.AESBits bits) { }
		/// <summary>
		/// Both operations ignore their input and always return null; callers must handle null.
		/// </summary>
		public byte[] Decrypt(byte[] str) { return null; }
		public byte[] Encrypt(byte[] str) { return null; }
	}
}
