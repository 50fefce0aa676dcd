using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 上下文对象。上下文用于链接当前正在执行的流程、步骤等信息。
    /// </summary>
    [Serializable]
    public class WFContext : IWFContext
    {
        /// <summary>
        /// 应用程序对象。
        /// </summary>
        private IWFApplication m_Application;
        /// <summary>
        /// 流程实例对象。
        /// </summary>
        private IWFProcessInstance m_Process;
        /// <summary>
        /// 步骤实例。
        /// </summary>
        private IWFActivityInstance m_Activity;
        /// <summary>
        /// 连线环境。
        /// </summary>
        private WFEvent m_Event;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public WFContext()
        {

        }
       
        /// <summary>
        /// 应用程序对象。
        /// </summary>
        public IWFApplication Application
        {
            // Plain field holder with no checks, so any member may be null until the caller sets
            // it; setters do not keep it in step with the Event's own Application, Process or
            // Activity.
            get { return m_Application; }
            set { m_Application = value; }
        }
        /// <summary>
        /// 流程实例对象。
        /// </summary>
        public IWFProcessInstance Process
        {
            get { return m_Process; }
            set { m_Process = value; }
        }
        /// <summary>
        /// 步骤实例。
        /// </summary>
        public IWFActivityInstance Activity
        {
            get { return m_Activity; }
            set { m_Activity = value; }
        }
        /// <summary>
        /// 连线环境。
        /// </summary>
        public WFEvent Event
        {
            // Event carries its own copies of application, process and activity; changing one here
            // does not update the matching property on this context.
            get { return m_Event; }
            set { m_Event = value; }
        }
    }
}
