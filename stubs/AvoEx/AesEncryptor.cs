// Stand-in for AvoEx.AesEncryptor: real AES-CBC (System.Security.Cryptography) with a fixed key and the caller's IV; input that does not decrypt gives null.
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
	public static class AesEncryptor
	{
		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("AvoEx.AesEncryptor"));

		private static Aes create()
		{
			Aes aes = Aes.Create();
			aes.Key = key;
			return aes;
		}

		public static byte[] EncryptIV(byte[] data, byte[] iv)
		{
			try {
				using (Aes aes = create()) {
					return aes.EncryptCbc(data, iv);
				}
			} catch (System.Exception) {
				return null;
			}
		}

		public static byte[] DecryptIV(byte[] data, byte[] iv)
		{
			try {
				using (Aes aes = create()) {
					return aes.DecryptCbc(data, iv);
				}
			} catch (System.Exception) {
				return null;
			}
		}
	}
}
