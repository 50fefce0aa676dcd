using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 活动定义接口类
	/// </summary>
	public interface IWFActivityDefinition:IXmlSerializable
	{
		/// <summary>
		/// 检查活动定义的规则是否合法
		/// </summary>
		void Validate();

		/// <summary>
		/// 扩展属性
		/// </summary>
		object this[string name]{get;set;}

		/// <summary>
		/// 扩展属性字典
		/// </summary>
		IDictionary Fields{get;}

		//流程定义
		IWFProcessDefinition Process{get;set;}

		//描述
		string Description{get;set;}

		/// <summary>
		/// 显示名
		/// </summary>
		string DisplayName{get;set;}

		//活动id
		string ID{get;set;}

		/// <summary>
		/// 活动的名
		/// </summary>
		string Name{get;set;}

		//活动的token
		string Token{get;}

		#region actions

		/// <summary>
		/// 装载时执行的动作集
		/// </summary>
		IDictionary LoadActions{get;}

		/// <summary>
		/// 发生时执行的动作集
		/// </summary>
		IDictionary PerformActions{get;}

		/// <summary>
		/// 完成前执行的动作集
		/// </summary>
		IDictionary ExitActions{get;}

		/// <summary>
		/// 超时时执行的动作集
		/// </summary>
		IDictionary TimeoutActions{get;}

		/// <summary>
		/// 异常时执行的动作集
		/// </summary>
		IDictionary ExceptionActions{get;}

		/// <summary>
		/// 完成任务时执行的动作集
		/// </summary>
		IDictionary CompleteTaskActions{get;}

		/// <summary>
		/// 添加装载时执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddLoadAction(WFActionContainer Container);

		/// <summary>
		/// 移除装载时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveLoadAction(string name);

		
		/// <summary>
		/// 添加发生时执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddPerformAction(WFActionContainer Container);

		/// <summary>
		/// 移除发生时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemovePerformAction(string name);

		
		/// <summary>
		/// 添加完成前执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddExitAction(WFActionContainer Container);

		/// <summary>
		/// 移除完成前执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveExitAction(string name);

		
		/// <summary>
		/// 添加异常时执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddExceptionAction(WFActionContainer Container);

		/// <summary>
		/// 移除异常时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveExceptionAction(string name);

		/// <summary>
		/// 添加超时时执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddTimeoutAction(WFActionContainer Container);

		/// <summary>
		/// 移除超时时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveTimeoutAction(string name);


		/// <summary>
		/// 添加完成任务时执行的动作
		/// </summary>
		/// <param name="Container"></param>
		void AddCompleteTaskAction(WFActionContainer Container);

		/// <summary>
		/// 移除完成任务时执行的动作
		/// </summary>
		/// <param name="name"></param>
		void RemoveCompleteTaskAction(string name);
		#endregion
	}
}
