/*
 * Maps an engine event's type to a freshly created handler, so no handler instance is shared
 * between events.
 */
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Creates the handler of an engine event; one new handler per event.
	/// </summary>
	internal sealed class HandlerFactory
	{
		public static IWFHandler CreateHandler(WFEvent Event)
		{
			switch (Event.Type)
			{
				case EventTypes.PerformProcess: return new WFPerformProcessHandler();
				case EventTypes.CancelProcess: return new WFCancelProcessHandler();
				case EventTypes.SuspendProcess: return new WFSuspendProcessHandler();
				case EventTypes.ResumeProcess: return new WFResumeProcessHandler();
				case EventTypes.CompleteProcess: return new WFCompleteProcessHandler();
				case EventTypes.PerformActivity: return new WFPerformActivityHandler();
				case EventTypes.CancelActivity: return new WFCancelActivityHandler();
				case EventTypes.CompleteTask: return new WFCompleteTaskHandler();
				case EventTypes.Timeout: return new WFTimeoutHandler();
			}
			// Any event type not listed above yields null, and no handler is created for it.
			return null;
		}
	}
}
