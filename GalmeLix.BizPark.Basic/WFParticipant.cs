/*
 * A plain data holder pairing a user id and a department id with a Name string. All three are
 * stored and returned exactly as set, with no validation and no defaults beyond null.
 */
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFParticipant 
	/// </summary>
	public class WFParticipant
	{
		private string m_Userid;
		private string m_Departmentid;
		private string m_Name;

		//
		//构造函数
		//
		public WFParticipant()
		{
		}

		/// <summary>
		/// 人员
		/// </summary>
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

		/// <summary>
		/// 部门
		/// </summary>
		public string Departmentid
		{
			get
			{
				return this.m_Departmentid;
			}
			set
			{
				this.m_Departmentid	= value;
			}
		}

		/// <summary>
		/// 参数
		/// </summary>
		public string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name	= value;
			}
		}
	}
}
