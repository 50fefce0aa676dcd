/*
 * Declares the engine hooks: posting a WFEvent, plus wait-registration and work-item queueing
 * members whose signatures match the .NET ThreadPool methods of the same names.
 */
using System.Threading;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFEngineApp.
	/// </summary>
	public interface IWFEngineApp
	{
		void SendEvent(WFEvent Event);

		RegisteredWaitHandle RegisterWaitForSingleObject(WaitHandle WaitObject,WaitOrTimerCallback callBack,object state,int milliseconds,bool executeOnlyOnce);
		bool QueueUserWorkItem(WaitCallback callBack,object state);
	}
}
