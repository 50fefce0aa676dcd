using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 加密解密
	/// </summary>
	public class CryptActor
	{
		/// <summary>
		/// DES-encrypts the UTF-8 text; the result is hex, so it fits config files and cookies.
		/// Key and IV may be any string (empty too): their MD5 gives the 8-byte DES values.
		/// </summary>
		public static string DESEncrypt(string text, string key, string iv)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			return ConvertActor.ToHex(Transform(CreateDES().CreateEncryptor(DeriveKey(key), DeriveKey(iv)), data));
		}

		public static string DESDecrypt(string text, string key, string iv)
		{
			byte[] data = ConvertActor.FromHex(text);
			return Encoding.UTF8.GetString(Transform(CreateDES().CreateDecryptor(DeriveKey(key), DeriveKey(iv)), data));
		}

		/// <summary>
		/// MD5 of the UTF-8 text as hex: the earlier stored form of passwords, still read by VerifyPassword.
		/// </summary>
		public static string MD5(string text)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				return ConvertActor.ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		/// <summary>
		/// The stored form of passwords: a random salt and the PBKDF2 of the UTF-8 text with it, "salt:hash" in hex.
		/// </summary>
		public static string HashPassword(string password)
		{
			byte[] salt = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(salt);
			}
			return ConvertActor.ToHex(salt) + ":" + ConvertActor.ToHex(Pbkdf2(password, salt));
		}

		/// <summary>
		/// Whether the password matches the stored form (HashPassword's, or the earlier MD5 hex).
		/// An empty stored password matches only an empty password.
		/// </summary>
		public static bool VerifyPassword(string password, string stored)
		{
			password = password ?? string.Empty;
			if (string.IsNullOrEmpty(stored))
				return password.Length == 0;
			int colon = stored.IndexOf(':');
			if (colon < 0)
				return stored == MD5(password);
			byte[] expected = ConvertActor.FromHex(stored.Substring(colon + 1));
			byte[] actual = Pbkdf2(password, ConvertActor.FromHex(stored.Substring(0, colon)));
			int diff = expected.Length ^ actual.Length;
			for (int i = 0; i < expected.Length && i < actual.Length; i++)
				diff |= expected[i] ^ actual[i];
			return diff == 0;
		}

		private static byte[] Pbkdf2(string password, byte[] salt)
		{
			using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, 10000))
			{
				return pbkdf2.GetBytes(20);
			}
		}

		private static DES CreateDES()
		{
			return new DESCryptoServiceProvider();
		}

		private static byte[] DeriveKey(string value)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] key = new byte[8];
				System.Array.Copy(md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)), key, 8);
				return key;
			}
		}

		private static byte[] Transform(ICryptoTransform transform, byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
				}
				return ms.ToArray();
			}
		}
	}
}
