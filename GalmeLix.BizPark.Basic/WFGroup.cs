/*
 * A workflow actor that also carries a PID string, stored and returned as set with no checks.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 工作组信息,一个工作组包含唯一头实体,不含CreateTime和UpdatedTime属性
	/// </summary>
	[Serializable()]
	public class WFGroup : WFActor
	{
		private string m_PID;
		public WFGroup()
		{
		}

		/// <summary>
		/// 获取或设置工作组编号
		/// </summary>
		public string PID
		{
			get
			{
				return this.m_PID;
			}
			set
			{
				this.m_PID	= value;
			}
		}
	}
}
