/*
 * Links a group id to a user id as a plain record with its own ID. Each new relation gets an ID
 * from IDActor.GetGuid in the constructor, and the public setter can replace it.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFGroupRelation 的摘要说明
	/// </summary>
	[Serializable()]
	public class WFGroupRelation
	{
		private string m_ID;
		private string m_Groupid;
		private string m_Userid;
		public WFGroupRelation()
		{
			m_ID	= IDActor.GetGuid();
		}

		public string ID
		{
			get
			{
				return this.m_ID;
			}
			set
			{
				this.m_ID	= value;
			}
		}

		public string Groupid
		{
			get
			{
				return this.m_Groupid;
			}
			set
			{
				this.m_Groupid	= value;
			}
		}

		public string Userid
		{
			get
			{
				return this.m_Userid;
			}
			set
			{
				this.m_Userid	= value;
			}
		}

	}
}
