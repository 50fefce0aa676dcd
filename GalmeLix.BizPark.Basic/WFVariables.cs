using System;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///全局变量,这些变量可以在过程和活动中使用
	///</summary>
	[Serializable]
	public class WFVariables
	{
		/// <summary>
		/// Name and value are both plain strings, so any typed value has to be converted by whoever
		/// reads it.
		/// </summary>
		private string m_Name;
		private string m_Value;

		/// <summary>
		/// 变量名
		/// </summary>
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}

		/// <summary>
		/// 变量值
		/// </summary>
		public string Value
		{
			get{return m_Value;}
			set{m_Value=value;}
		}
	}
}
