/*
 * WFRole is a WFActor subtype with nothing of its own. WFRoleRelation records one link between a
 * role and a user under its own generated ID.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFRole 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFRole : WFActor
	{
		public WFRole()
		{
		}
	}

	[Serializable()]
	public class WFRoleRelation 
	{
		#region 变量声明
		string m_ID;	
		string m_Roleid;			
		string m_Userid;		
		#endregion
		public WFRoleRelation()
		{
			m_ID= IDActor.GetGuid();
		}
		#region Property
		public string ID
		{
			get{return m_ID;}
			set{m_ID= value;}
		}
		public string Roleid
		{
			get{return m_Roleid;}
			set{m_Roleid = value;}
		}
		public string Userid
		{
			get{return m_Userid;}
			set{m_Userid= value;}
		}
		#endregion
	}
}
