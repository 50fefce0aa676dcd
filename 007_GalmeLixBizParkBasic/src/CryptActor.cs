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
		/// MD5 of the UTF-8 text as hex: the stored form of passwords.
		/// </summary>
		public static string MD5(string text)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				return ConvertActor.ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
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
