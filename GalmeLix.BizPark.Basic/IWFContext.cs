namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///执行时才能知道的上下文
	///</summary>
	public interface IWFContext
	{
		/// <summary>
		/// 引擎上下文
		/// </summary>
		IWFProcessInstance Process{get;}

		/// <summary>
		/// 活动上下文
		/// </summary>
		IWFActivityInstance Activity{get;}

		/// <summary>
		/// 应用上下文
		/// </summary>
		IWFApplication Application{get;}

		/// <summary>
		/// 事件
		/// </summary>
		WFEvent Event{get;}
	}
}
