using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Kinds of engine event: process-level operations, activity operations, task completion and
	/// timeout.
	/// </summary>
	[Serializable]
	public enum EventTypes
	{
		/// <summary>
		/// 执行流程
		/// </summary>
		PerformProcess,

		/// <summary>
		/// 取消流程
		/// </summary>
		CancelProcess,

		/// <summary>
		/// 挂起流程
		/// </summary>
		SuspendProcess,

		/// <summary>
		/// 恢复流程
		/// </summary>
		ResumeProcess,

		/// <summary>
		/// 完成流程
		/// </summary>
		CompleteProcess,

		/// <summary>
		/// 执行活动
		/// </summary>
		PerformActivity,

		/// <summary>
		/// 取消活动
		/// </summary>
		CancelActivity,

		/// <summary>
		/// 完成任务
		/// </summary>
		CompleteTask,

		/// <summary>
		/// 超时
		/// </summary>
		Timeout,
		START = PerformProcess, CANCEL = CancelProcess, Cancel = CancelProcess, SUSPEND = SuspendProcess,
		RESUME = ResumeProcess, ProcessCompleted = CompleteProcess, ACTIVITY_START = PerformActivity,
		Processing = PerformActivity, Create = PerformActivity, StartActivity = PerformActivity,
		ACTIVITY_CANCEL = CancelActivity, TASK_FINISH = CompleteTask
	}
}
