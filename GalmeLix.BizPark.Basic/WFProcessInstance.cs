/*
 * Holds the runtime state of one process instance: its ID, name, token, links back to the
 * definition it came from, process and running states, dates, the acting user and department, and
 * an attribute set. CreateInstance builds one from a definition. First the constructor sets
 * defaults, then the method copies the definition's values and creates attributes for the new ID.
 * Every other member is a plain get/set property with no checks, so callers decide state changes
 * and completion dates.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFProcessInstance 实现了流程实例接口
	/// </summary>
	[Serializable()]
	public class WFProcessInstance : IWFProcessInstance
	{
		public WFProcessInstance()
		{
			// The ID is generated once here. CreateInstance relies on it already being set when it
			// builds the attributes.
			m_ID = IDActor.GetGuid();
			// A new instance always starts as Created and Running, with the start time taken from
			// the local clock.
			m_ProcessState = ProcessStates.Created;
			m_RunningState = RunningStates.Running;
			m_StartDate = DateTime.Now;
		}

		/// <summary>
		/// 用流程定义生成一个新的流程实例
		/// </summary>
		public static WFProcessInstance CreateInstance(string name, IWFProcessDefinition Definition)
		{
			WFProcessInstance instance = new WFProcessInstance();
			instance.Name = name;
			instance.ProcessDefinition = Definition;
			// Definition must be non-null. A null definition is stored without error on the line
			// above, but throws a NullReferenceException here.
			instance.ProcessDefPID = Definition.BaseID;
			instance.ProcessDefName = Definition.Name;
			instance.DisplayName = Definition.DisplayName;
			instance.Token = Definition.Token;
			// The attributes receive the ID generated in the constructor, so assigning ID later
			// does not change the ID that was passed here.
			instance.Attributes = WFAttributes.CreateInstance(instance.ID, Definition.Attributes );
			return instance;
		}

		#region 声明变量
	
		IWFProcessDefinition m_ProcessDefinition;
		WFAttributes m_Attributes;


		string m_ID;	
		string m_Name;
		string m_ProcessDefPID;
		string m_ProcessDefName;
		ProcessStates m_ProcessState;			
		RunningStates m_RunningState;
		DateTime m_StartDate;
		/// <summary>
		/// The completion date stays Constants.NullDate until a caller assigns it, unlike
		/// StartDate, which the constructor fills.
		/// </summary>
		DateTime m_CompleteDate = Constants.NullDate;
		/// <summary>
		/// CreateInstance does not set Userid, UserName or Departmentid, so they stay null until
		/// assigned.
		/// </summary>
		string m_Userid;
		string m_UserName;
		string m_Departmentid;
		string m_DisplayName;
		string m_Token;
		#endregion
		#region IWFProcessInstance 成员

		public IWFProcessDefinition ProcessDefinition
		{
			get
			{
				return m_ProcessDefinition;
			}
			set
			{
				m_ProcessDefinition = value;
			}
		}

		public WFAttributes Attributes
		{
			get
			{
				return m_Attributes;
			}
			set
			{
				m_Attributes = value;
			}
		}

		public string ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		public string Token
		{
			get
			{
				return m_Token;
			}
			set
			{
				m_Token = value;
			}
		}

		public string ProcessDefPID
		{
			get
			{
				return m_ProcessDefPID;
			}
			set
			{
				m_ProcessDefPID = value;
			}
		}

		public string ProcessDefName
		{
			get
			{
				return m_ProcessDefName;
			}
			set
			{
				m_ProcessDefName = value;
			}
		}

		public ProcessStates ProcessState
		{
			get
			{
				return m_ProcessState;
			}
			// No transition rule is enforced: any ProcessStates value can be written at any time.
			set
			{
				m_ProcessState = value;
			}
		}

		public RunningStates RunningState
		{
			get
			{
				return m_RunningState;
			}
			set
			{
				m_RunningState = value;
			}
		}

		public DateTime StartDate
		{
			get
			{
				return m_StartDate;
			}
			set
			{
				m_StartDate = value;
			}
		}

		public DateTime CompleteDate
		{
			get
			{
				return m_CompleteDate;
			}
			set
			{
				m_CompleteDate = value;
			}
		}
		/// <summary>
		/// 委派来的设计
		/// </summary>
		public string Userid
		{
			get
			{return m_Userid;}
			set
			{ m_Userid= value;}
		}
		/// <summary>
		/// 委派来的设计
		/// </summary>
		public string UserName
		{
			get
			{return m_UserName;}
			set
			{ m_UserName= value;}
		}

		/// <summary>
		/// 委派来的设计
		/// </summary>
		public string Departmentid
		{
			get
			{return m_Departmentid;}
			set
			{ m_Departmentid= value;}
		}
        /// <summary>
        /// 该流程实例的显示名称，用于控制区显示
        /// </summary>
        public string DisplayName
        {
            get
            { return m_DisplayName; }
            set
            { m_DisplayName = value; }
        }

		#endregion
	}
}
