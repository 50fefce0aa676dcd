using System;
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Shared steps of the engine's event handlers.
	/// </summary>
	internal abstract class EventHandlerBase
	{
		protected WFMutex mutex;

		protected WFMutex GetMutex(WFEvent e)
		{
			return WFCacheManager.Instance.FindMutex(e.ProcInst);
		}

		/// <summary>
		/// Runs each action of the list with the event's context.
		/// </summary>
		protected void ExecuteActions(WFEvent e, IDictionary actions)
		{
			if (actions == null)
				return;
			foreach (DictionaryEntry entry in actions)
			{
				WFActionContainer container = entry.Value as WFActionContainer;
				if (container == null || container.Action == null)
					continue;
				WFContext context = new WFContext();
				context.Application = e.Application;
				context.Process = e.ProcInst;
				context.Activity = e.Activity;
				context.Event = e;
				container.Action.Execute(context);
			}
		}

		/// <summary>
		/// Marks the event as failed with the given reason and saves it.
		/// </summary>
		protected void FailEvent(WFEvent e, string error)
		{
			e.State = EventStates.Exception;
			e.RunningState = RunningStates.Completed;
			e.CompleteDate = DateTime.Now;
			e.Error = error;
			ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
			try
			{
				session.Open();
				session.Update(e);
			}
			finally
			{
				DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
			}
		}

		/// <summary>
		/// Drops a finished process instance from the engine's caches.
		/// </summary>
		protected void CleanupProcessInstance(WFEvent e)
		{
			WFCacheManager.Instance.RemoveMutex(e.ProcInst.ID);
			WFCacheManager.Instance.RemoveAttributes(e.ProcInst.Attributes.ID);
			WFCacheManager.Instance.RemoveProcessInstances(e.ProcInst.ID);
		}

		public abstract void HandleEvent(WFEvent e);
	}
}
