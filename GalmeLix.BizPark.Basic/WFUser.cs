using System;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///流程执行时使用的用户,可以是系统中的真实用户,也可以是用户要扮演的用户(虚用户)
	///</summary>
	[Serializable]
	public class WFUser:WFActor
	{
		/// <summary>
		/// Holds the login name and password as given; this class keeps them as plain strings and
		/// neither checks nor transforms them.
		/// </summary>
		private string m_LoginName;
		private string m_Psw;

		/// <summary>
		/// 登录名
		/// </summary>
		public string LoginName
		{
			get{return m_LoginName;}
			set{m_LoginName=value;}
		}

		/// <summary>
		/// 口令
		/// </summary>
		public string Psw
		{
			get{return m_Psw;}
			set{m_Psw=value;}
		}
	}
}
