using System;
using System.Security.Cryptography;
using System.Runtime;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	/// ID生成器
	/// </summary>
	[Serializable]
	public class IDActor
	{
		public IDActor()
		{
		}

		/// <summary>

		/// Getting an id from the guid.

		/// </summary>

		public static string GetUuid()
		{
			// 32 upper-case hex digits without dashes, e.g. "3F2504E04F8911D39A0C0305E82C3301".
			return Guid.NewGuid().ToString().Replace("-", string.Empty).ToUpper();
		}

		public static string GetGuid()
		{
			// Dashed lower-case form, 36 characters.
			return Guid.NewGuid().ToString();
		}
	}
}
