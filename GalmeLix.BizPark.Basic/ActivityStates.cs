using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Lifecycle of an activity instance, from initialization through load and running to complete
	/// or cancel.
	/// </summary>
	[Serializable]
	public enum ActivityStates
	{
		/// <summary>
		/// 初始化态
		/// </summary>
		Initialization,

		/// <summary>
		/// 已装载
		/// </summary>
		Load,

		/// <summary>
		/// 运行中
		/// </summary>
		Running,

		/// <summary>
		/// 已完成
		/// </summary>
		Complete,

		/// <summary>
		/// 已取消
		/// </summary>
		Cancel,
		Terminated,
		Open = Initialization, Assigned = Load, Accepted = Running, Allocated = Running,
		Completed = Complete, Canceled = Cancel, Aborted = Cancel
	}
}
