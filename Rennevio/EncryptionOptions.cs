/*
 * Groups the key-size choice that the AES encryptor's constructor takes alongside its password.
 */
namespace Rennevio {
	
	public class EncryptionOptions {
		
		public enum AESBits {
			BITS256,
			BITS128
		}
	}
}
