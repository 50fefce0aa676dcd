namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFActivityInstance.
	/// </summary>
	public interface IWFActivityInstance
	{
		/// <summary>
		/// 活动实例ID
		/// </summary>
		string ID{get;set;}

		/// <summary>
		/// 名称
		/// </summary>
		string Name{get;set;}

		/// <summary>
		/// 显示名
		/// </summary>
		string DisplayName{get;set;}

		/// <summary>
		/// 当前活动的session
		/// </summary>
		int Session{get;set;}

		/// <summary>
		/// 正确完成后,活动自动修改CompleteSession属性为此session,用来与人工操作的结果区分
		/// </summary>
		int CompleteSession{get;set;}

		/// <summary>
		/// 所属流程实例
		/// </summary>
		string ProcInstID{get;set;}

		/// <summary>
		/// 活动类型,与WFActivityDefinition中的Token对应
		/// </summary>
		string Token{get;set;}

		/// <summary>
		/// 对应的定义
		/// </summary>
		IWFActivityDefinition ActivityDefinition{get;set;}

		/// <summary>
		/// 对应的流程实例
		/// </summary>
		IWFProcessInstance ProcInst{get;set;}

		/// <summary>
		/// 活动实例的详细属性
		/// </summary>
		WFAttributes Fields{get;set;}

		/// <summary>
		/// 活动实例的状态
		/// </summary>
		ActivityStates ActivityState{get;set;}
	}
}
