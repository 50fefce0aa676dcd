using System;
using System.Text;
using System.Security.Cryptography;

using System.Runtime;
using System.Runtime.CompilerServices;

using System.Xml.XPath;
using System.Xml.Xsl;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// RSA号会话。
	/// </summary>
	[Serializable]
	public class RSASession
	{
		public RSASession()
		{
		}

		/// <summary>
		/// 创建新的RSA key。
		/// </summary>
		/// <param name="prikey">out私钥。</param>
		/// <param name="pubkey">out公钥。</param>
		public static void CreateRSAKey(out string prikey, out string pubkey)
		{
			using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
			{
				// Public part only: modulus and exponent.
				pubkey = RSA.ToXmlString(false);
				// Includes the private parameters; must stay with the issuer.
				prikey = RSA.ToXmlString(true);
			}
		}

		/// <summary>
		/// 用私钥生成号码。
		/// </summary>
		/// <remarks>
		/// 	由私钥管理员操作。
		/// </remarks>
		/// <param name="prikey">私钥。</param>
		/// <param name="key">待签名的内容。</param>
		/// <returns>Base64编码的号码。</returns>
		public static String CreateLisence(string prikey, string key)
		{
			using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
			{
				// Needs the private XML; a public-only key makes CreateSignature throw, and
				// nothing is caught here.
				RSA.FromXmlString(prikey);
				RSAPKCS1SignatureFormatter RSAFormatter = new RSAPKCS1SignatureFormatter(RSA);
				//set 散列algorithm.
				RSAFormatter.SetHashAlgorithm("SHA1");
				//Encode 待签名 string into 字节array.
				byte[] temKey = System.Text.Encoding.ASCII.GetBytes(key);
				//Perform 散列 on value to sign.
				SHA1Managed Hash = new SHA1Managed();
				// The hash must match SetHashAlgorithm("SHA1"); the signature embeds that
				// algorithm's identifier.
				byte[] HashedKey = Hash.ComputeHash(temKey);
				//perform signature.
				byte[] SignedHashValue = RSAFormatter.CreateSignature(HashedKey);
				//Convert byte[] to base6string
				return Convert.ToBase64String(SignedHashValue);
			}
		}

		/// <summary>
		/// 校验号码。
		/// </summary>
		/// <param name="lisence">CreateLisence生成的号码。</param>
		/// <param name="key">被签名的内容。</param>
		/// <param name="pubkey">公钥。</param>
		public static bool CheckLisence(string pubkey, string key, string lisence)
		{
			using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
			{
				// Malformed key XML or invalid Base64 return false instead of throwing, same as a
				// bad signature.
				try
				{
					RSA.FromXmlString(pubkey);
					RSAPKCS1SignatureDeformatter RSADeformatter = new RSAPKCS1SignatureDeformatter(RSA);
					//set 散列algorithm.
					RSADeformatter.SetHashAlgorithm("SHA1");
					//Decode 号码 string into 字节array.
					byte[] HashedBytes = Convert.FromBase64String(lisence);
					SHA1Managed Hash = new SHA1Managed();
					// Must encode the key exactly as CreateLisence does, in ASCII, or valid
					// licences fail.
					byte[] HashedValue = Hash.ComputeHash(System.Text.Encoding.ASCII.GetBytes(key));
					return RSADeformatter.VerifySignature(HashedValue, HashedBytes);
				}
				catch
				{
					return false;
				}
			}
		}
	}
}
