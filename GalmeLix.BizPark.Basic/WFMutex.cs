/*
 * Answers whether a workflow instance, and its individual tasks or state tracks, should still be
 * treated as running. The whole-process check comes first: a missing, cancelled or completed
 * instance is Stopped. Per-item states are cached in one dictionary keyed by ID, filled either by
 * SetState or on the first query from the item itself. Later queries read the cache, not the item.
 * SyncRoot is exposed for callers to lock, and nothing in this class locks it.
 */
using System;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 进行各种互斥判断的类
	/// </summary>
	[Serializable()]
	public sealed class WFMutex
	{
		/// <summary>
		/// 构建函数
		/// </summary>
		/// <paramname="Proc"></param>
		public WFMutex(IWFProcessInstance Proc)
		{
			m_Proc	= Proc;
		}

		/// <summary>
		/// 设置相应的运行状态
		/// </summary>
		/// <paramname="id"></param>
		/// <paramname="state"></param>
		public void SetState(string id,RunningStates state)
		{
			list[id]	= state;
		}

		/// <summary>
		/// 获取当前工作流过程的运行状态
		/// </summary>
		/// <returns></returns>
		public RunningStates GetState()
		{
			if(m_Proc==null) return RunningStates.Stopped;
			if(this.m_Proc.ProcessState==ProcessStates.Cancel || this.m_Proc.ProcessState==ProcessStates.Complete) return RunningStates.Stopped;
			return m_Proc.RunningState;
		}

		/// <summary>
		/// 检查指定的工作状态节点是否处于运行状态
		/// </summary>
		/// <paramname="track"></param>
		/// <returns></returns>
		public RunningStates GetState(WFStateTrack track)
		{
			RunningStates result	= this.GetState();
			if(result!=RunningStates.Running) return result;
			// The first query caches the track's own state, and after that only SetState changes
			// the entry. Tracks and tasks share this dictionary, so equal IDs share one entry.
			if(!this.list.ContainsKey(track.ID)) list[track.ID]	= track.RunningState;
			// Any cached state other than Running maps to Stopped.
			if(list[track.ID]!=RunningStates.Running) return RunningStates.Stopped;
			return RunningStates.Running;
		}

		/// <summary>
		/// 检查指定的工作节点步骤是否处于运行状态
		/// </summary>
		/// <paramname="task"></param>
		public RunningStates GetState(WFTask task)
		{
			RunningStates result	= this.GetState();
			if(result!=RunningStates.Running) return result;

			if(!this.list.ContainsKey(task.ID)) list[task.ID]	= task.RunningState;
			if(list[task.ID]!=RunningStates.Running) return RunningStates.Stopped;
			return RunningStates.Running;
		}

		/// <summary>
		///  获取工作流状态锁对像
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this.m_SyncRoot;
			}
		}

		#region 字段
		/// <summary>
		/// 工作流实例
		/// </summary>
		private IWFProcessInstance	m_Proc;


        private object m_SyncRoot   = new object();

		/// <summary>
		/// 状态字典
		/// </summary>
		private IDictionary<string,RunningStates> list	= new Dictionary<string,RunningStates>();

		#endregion
	}
}
