using System;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///流程实例的接口类
	///</summary>
	public interface IWFProcessInstance
	{
		///<summary>
		///过程定义
		///</summary>
		IWFProcessDefinition ProcessDefinition
		{
			// Definition this instance runs; ProcessDefPID and ProcessDefName identify it by id
			// and name.
			get;
			set;
		}

		///<summary>
		///过程实例扩展属性
		///</summary>
		WFAttributes Attributes
		{
			get;
			set;
		}

		///<summary>
		///过程ID
		///</summary>
		string ID
		{
			get;
			set;
		}

		///<summary>
		///过程名
		///</summary>
		string Name
		{
			get;
			set;
		}

		///<summary>
		///所属过程定义ID
		///</summary>
		string ProcessDefPID
		{
			get;
			set;
		}

		///<summary>
		///所属过程定义Name
		///</summary>
		string ProcessDefName
		{
			get;
			set;
		}

		///<summary>
		///过程状态
		///</summary>
		ProcessStates ProcessState
		{
			get;
			set;
		}

		///<summary>
		///过程缺省指定运行状态
		///</summary>
		RunningStates RunningState
		{
			get;
			set;
		}

		///<summary>
		///开始时间
		///</summary>
		DateTime StartDate
		{
			get;
			set;
		}

		///<summary>
		///完成时间
		///</summary>
		DateTime CompleteDate
		{
			// Completion time of the instance.
			get;
			set;
		}

		///<summary>
		///创建者ID
		///</summary>
		string Userid
		{
			get;
			set;
		}

		///<summary>
		///创建者名
		///</summary>
		string UserName
		{
			get;
			set;
		}

		///<summary>
		///创建者部门ID
		///</summary>
		string Departmentid
		{
			get;
			set;
		}

		///<summary>
		///显示名
		///</summary>
		string DisplayName
		{
			get;
			set;
		}

		///<summary>
		///当前活动类型
		///</summary>
		string Token
		{
			// Type of the current activity, matching the activity definition's Token.
			get;
			set;
		}
	}
}
