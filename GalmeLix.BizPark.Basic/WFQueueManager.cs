/*
 * A process-wide first-in, first-out queue of WFEvent objects, shared through the static Instance.
 * Every method locks SyncObj, so threads can send and take events concurrently.
 */
using System;
using System.Collections;
using System.Threading;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFQueueManager 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFQueueManager
	{
		private WFQueueManager() { }

		Queue m_Queue = new Queue();
		object SyncObj = new Object();

		public static readonly WFQueueManager Instance = new WFQueueManager();

		/// <summary>
		/// 向队列中加入一个事件
		/// </summary>
		public void SendEvent(WFEvent Event)
		{
			Monitor.Enter(SyncObj);
			try
			{
				this.m_Queue.Enqueue(Event);
			}
			finally
			{
				Monitor.Exit(SyncObj);
			}
		}

		public WFEvent GetNextEvent()
		{
			Monitor.Enter(SyncObj);
			try
			{
				// Returns null on an empty queue instead of letting Dequeue throw
				// InvalidOperationException.
				return m_Queue.Count > 0 ? (WFEvent)m_Queue.Dequeue() : null;
			}
			finally
			{
				Monitor.Exit(SyncObj);
			}
		}

		public void CleanQueue()
		{
			Monitor.Enter(SyncObj);
			try
			{
				// This only shrinks capacity; queued events remain.
				m_Queue.TrimToSize();
			}
			finally
			{
				Monitor.Exit(SyncObj);
			}
		}
	}
}
