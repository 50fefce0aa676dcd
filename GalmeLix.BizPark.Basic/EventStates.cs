using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Processing state of an event, from sent through running to complete or failed.
	/// </summary>
	[Serializable]
	public enum EventStates
	{
		/// <summary>
		/// 已发送
		/// </summary>
		Send,

		/// <summary>
		/// 执行中
		/// </summary>
		Running,

		/// <summary>
		/// 已完成
		/// </summary>
		Complete,

		/// <summary>
		/// 执行失败
		/// </summary>
		Failed,
		None,
		Ready = Send, Arrived = Send, Waiting = Send, Accepted = Running,
		Completed = Complete, Finished = Complete, Exception = Failed
	}
}
