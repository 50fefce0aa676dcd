using System;
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 过程定义接口类
	/// </summary>
	public interface IWFProcessDefinition:IXmlSerializable
	{
		void AddActivity(IWFActivityDefinition activity);
		IWFActivityDefinition FindActivityByID(string id);
		/// <summary>
		/// Activities are looked up by name here; the warder uses this while reading XML.
		/// </summary>
		IWFActivityDefinition FindActivityByName(string name);
		void RemoveActivity(string name);
		void RemoveAllActivities();

		/// <summary>
		/// Checks the process definition; activity rules are checked by each activity's own
		/// Validate.
		/// </summary>
		void Validate();

		/// <summary>
		/// 扩展属性
		/// </summary>
		object this[string name]{get;set;}

		#region Attributes
		/// <summary>
		/// 显示名
		/// </summary>
		string DisplayName{get;set;}

		//扩展属性
		IDictionary Attributes{get;}

		//活动定义集合
		IWFActivityDefinition[] Activities{get;}

		//开始活动
		IWFActivityDefinition StartActivity{get;}

		//结束活动
		IWFActivityDefinition EndActivity{get;}

		//创建日期
		DateTime CreatedDate{get;}

		//流程定义的唯一标识
		string ID{get;}

		/// <summary>
		/// 克隆标识/流程id,如果是克隆获得的,则此属性不为空
		/// </summary>
		string BaseID {get;set;}

		/// <summary>
		/// 流程名,参考BaseID
		/// </summary>
		string Name {get;set;}

		/// <summary>
		/// 描述
		/// </summary>
		string Description{get;set;}

		//工作时间
		WFOfficeTime OfficeTime {get;set;}

		/// <summary>
		/// 创建者
		/// </summary>
		string Owner {get;set;}

		//PreVersion
		string PreVersion {get;set;}

		//Version
		string Version {get;set;}

		//流程定义的状态
		DefinitionStates State {get;set;}

		//流程定义的类型
		string Token {get;set;}
	
		//流程所属的应用系统,有用户内部指定,主要用作EventAction的执行
		string Application {get;set;}


		#endregion

		#region actions
		//进入任务时执行的动作
		IDictionary LoadActions {get;}

		//离开任务时执行的动作
		IDictionary ExitActions {get;}

		//异常时执行的动作
		IDictionary ExceptionActions{get;}

		//取消时执行的动作
		IDictionary CancelActions {get;}

		//挂起时执行的动作
		IDictionary SuspendActions {get;}

		//恢复时执行的动作
		IDictionary ResumeActions {get;}

		///<summary>
		/// 添加加载时执行的动作
		///</summary>
		void AddLoadAction (WFActionContainer Container);

		/// <summary>
		/// 移除加载时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveLoadAction(string name);

		///<summary>
		/// 添加离开时执行的动作
		///</summary>
		void AddExitAction(WFActionContainer Container);

		/// <summary>
		/// 移除离开时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveExitAction(string name);

		///<summary>
		/// 添加异常时执行的动作
		///</summary>
		void AddExceptionAction(WFActionContainer Container);

		/// <summary>
		/// 移除异常时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveExceptionAction(string name);

		///<summary>
		/// 添加取消时执行的动作
		///</summary>
		void AddCancelAction(WFActionContainer Container);

		/// <summary>
		/// 移除取消时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveCancelAction(string name);

		///<summary>
		/// 添加挂起时执行的动作
		///</summary>
		void AddSuspendAction(WFActionContainer Container);

		/// <summary>
		/// 移除挂起时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveSuspendAction(string name);

		///<summary>
		/// 添加恢复时执行的动作
		///</summary>
		void AddResumeAction(WFActionContainer Container);

		/// <summary>
		/// 移除恢复时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveResumeAction(string name);
		#endregion
	}
}
