/*
 * Two record types for delegation. WFProxy describes one hand-over from a user to another, with a
 * time span, a state and a remark. WFProxyProcRelation ties a proxy ID to a process name, with its
 * own generated ID.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFProxy 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFProxy
	{ 
		public WFProxy()
		{
			// Defaults: a new ID, a start time of now and the valid state. ToDate is left at
			// Constants.NullDate.
			m_ID = IDActor.GetGuid();
			m_FromDate = DateTime.Now;
			m_State = ProxyState.valid;
		}

		#region 变量声明
		string m_ID;			//委派编号
		string m_FromName;		//来自哪里
		string m_FromUser;		//委派人ID
		string m_ToName;
		string m_ToUser;
		DateTime m_FromDate;	//委派的起始时间
		DateTime m_ToDate = Constants.NullDate; //委派的截止时间
		ProxyState m_State;		//委派的状态
		string m_Remark;		//委派的说明
		#endregion

		#region Property
		public string ID
		{
			get{return m_ID;}
			set{m_ID= value;}
		}

		/// <summary>
		/// FromUserName and ToUserName are stored in m_FromName and m_ToName.
		/// </summary>
		public string FromUserName
		{
			get{return m_FromName;}
			set{m_FromName = value;}
		}

		public string FromUser
		{
			get{return m_FromUser;}
			set{m_FromUser = value;}
		}

		public string ToUserName
		{
			get{return m_ToName;}
			set{m_ToName = value;}
		}

		public string ToUser
		{
			get{return m_ToUser;}
			set{m_ToUser = value;}
		}

		public DateTime FromDate
		{
			get{return m_FromDate;}
			set{m_FromDate = value;}
		}

		public DateTime ToDate
		{
			get{return m_ToDate;}
			set{m_ToDate = value;}
		}

		public ProxyState State
		{
			get{return m_State;}
			set{m_State = value;}
		}

		public string Remark
		{
			get{return m_Remark;}
			set{m_Remark = value;}
		}
		#endregion
	}

	/// <summary>
	/// This class, unlike WFProxy, is not marked Serializable.
	/// </summary>
	public class WFProxyProcRelation
	{
		
		#region 变量声明
		private string id;	
		private string proxyid;			
		private string procname;		
		#endregion
		public WFProxyProcRelation()
		{
			id= IDActor.GetGuid();
		}
		#region Property
		public string ID
		{
			get{return id;}
			set{id= value;}
		}
		/// <summary>
		/// Proxyid and Procname are plain strings with no lookup or validation.
		/// </summary>
		public string Proxyid
		{
			get{return proxyid;}
			set{proxyid = value;}
		}
		public string Procname
		{
			get{return procname;}
			set{procname = value;}
		}
		#endregion
	}
	

}
