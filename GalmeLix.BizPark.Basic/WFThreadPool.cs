/*
 * Instance wrapper around the static ThreadPool, passing every argument through unchanged.
 */
using System.Threading;
namespace GalmeLix.BizPark.Basic {
    /// <summary>
    /// WFThreadPool 对象说明
    /// </summary>
    public class WFThreadPool
    {
        /// <summary>
        /// 构造WFThreadPool对象实例
        /// </summary>
        public WFThreadPool()
        {}

        /// <summary>
        /// RegisterWaitForSingleObject
        /// </summary>
        public RegisteredWaitHandle RegisterWaitForSingleObject(WaitHandle WaitObject,WaitOrTimerCallback callBack,object state,int milliseconds,bool executeOnlyOnce) {
            // ThreadPool rules apply: -1 waits with no timeout, 0 fires at once, and
            // executeOnlyOnce true makes the callback a single shot.
            return ThreadPool.RegisterWaitForSingleObject(WaitObject,callBack,state,milliseconds,executeOnlyOnce);
        }

        /// <summary>
        /// QueueUserWorkItem
        /// </summary>
        public bool QueueUserWorkItem(WaitCallback callBack,object state) {
            // Returns ThreadPool's result; the callback later runs on a pool thread with state as
            // its argument.
            return ThreadPool.QueueUserWorkItem(callBack,state);
        }
    }
}
