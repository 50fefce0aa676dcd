/*
 * Carries the state of one transition in a running workflow: the application, the process and
 * activity instances, a state track, the follow-up task, timing, status and an error message. A
 * new event gets a GUID ID, the current time as its start, the Send state, the Running execution
 * state and an empty attribute table, while CompleteDate starts at Constants.NullDate until it is
 * set. Two protected properties give a string form for persistence: ProcInstID turns the process
 * reference into its ID and back through WFCacheManager, and AttributesValue turns the attribute
 * dictionary into XML and back. All other members are plain accessors.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 连线环境。
    /// </summary>
    [Serializable]
    public class WFEvent
    {
        /// <summary>
        /// 应用程序对象。
        /// </summary>
        private IWFApplication m_Application;
        /// <summary>
        /// 流程实例。
        /// </summary>
        private IWFProcessInstance m_Process;
        /// <summary>
        /// 步骤实例。
        /// </summary>
        private IWFActivityInstance m_Activity;

        /// <summary>
        /// 流程步骤状态跟踪对象。
        /// </summary>
        private WFStateTrack m_StateTrack;

        /// <summary>
        /// 执行状态。
        /// </summary>
        private RunningStates m_RunningState;
        /// <summary>
        /// 完成此连线后的任务。
        /// </summary>
        private WFTask m_Task;
        /// <summary>
        /// 附加属性。
        /// </summary>
        private IDictionary m_Attributes;
        /// <summary>
        /// 串行化后附加属性。
        /// </summary>
        protected string AttributesValue
        {
            get
            {
                string result = string.Empty;
                // An empty table yields string.Empty rather than XML for an empty array, so the
                // setter's empty check skips it when read back.
                if (m_Attributes.Count > 0)result = XmlSerializeActor.SerializeToXml(
                    ConvertActor.FromHashTable(this.m_Attributes));
                return result;
            }
            set
            {
                // Null or empty input leaves the current dictionary as it is, so the table made by
                // the constructor survives.
                if(string.IsNullOrEmpty(value))return;
                // The as cast gives null when the deserialized object is not a DictionaryEntry
                // array, and that null is passed on to FromDictionaryEntryArray.
                DictionaryEntry[] arr = XmlSerializeActor.DeserializeFromXml(typeof(DictionaryEntry[]), value) as DictionaryEntry[];
                // The whole dictionary is replaced; entries already present are not merged with
                // the restored ones.
                this.m_Attributes = ConvertActor.FromDictionaryEntryArray(arr);
                return;
            }
        }
        /// <summary>
        /// 会话编号。
        /// </summary>
        private string m_ID;

        /// <summary>
        /// 工作流环境的状态。
        /// </summary>
        private EventStates m_State;
        /// <summary>
        /// 工作流环境的应用程序类型。
        /// </summary>
        private EventTypes m_Type;

        /// <summary>
        /// 开始时间。
        /// </summary>
        private DateTime m_StartDate;

        /// <summary>
        /// 结束时间。
        /// </summary>
        private DateTime m_CompleteDate = Constants.NullDate;

        /// <summary>
        /// 错误信息。
        /// </summary>
        private string m_Error;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public WFEvent()
        {
            // Each event gets its own ID here, which callers can overwrite through the ID setter.
            m_ID = IDActor.GetGuid();
            m_StartDate = DateTime.Now;
            // New events start as Send and Running; CompleteDate keeps its field initializer of
            // Constants.NullDate.
            m_State = EventStates.Send;
            m_RunningState = RunningStates.Running;
            m_Attributes = new Hashtable();
        }
        /// <summary>
        /// 应用程序对象。
        /// </summary>
        public IWFApplication Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }
        /// <summary>
        /// 流程实例。
        /// </summary>
        public IWFProcessInstance ProcInst
        {
            get { return m_Process; }
            set { m_Process = value; }
        }
        /// <summary>
        /// 一个字符串用于指定当前流程实例的编号。
        /// </summary>
        protected string ProcInstID
        {
            get
            {
                // With no process attached the ID reads as string.Empty, not null.
                if (m_Process != null)
                    return m_Process.ID;
                else
                    return string.Empty;
            }
            set
            {
                // Setting an ID looks the instance up in the WFCacheManager singleton, so that
                // instance has to be in the cache first; whatever the lookup returns, null
                // included, replaces the current reference.
                m_Process = WFCacheManager.Instance.FindProcessInstances(value);
            }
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
        /// 流程步骤状态跟踪对象。
        /// </summary>
        public WFStateTrack StateTrack
        {
            get { return m_StateTrack; }
            set { m_StateTrack = value; }
        }
        /// <summary>
        /// 完成此连线后的任务。
        /// </summary>
        public WFTask Task
        {
            get { return m_Task; }
            set { m_Task = value; }
        }
        /// <summary>
        /// 会话编号。
        /// </summary>
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 工作流环境的状态。
        /// </summary>
        public EventStates State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        /// 工作流环境的应用程序类型。
        /// </summary>
        public EventTypes Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// 开始时间。
        /// </summary>
        public DateTime StartDate
        {
            get { return m_StartDate; }
            set { m_StartDate = value; }
        }

        /// <summary>
        /// 结束时间。
        /// </summary>
        public DateTime CompleteDate
        {
            get { return m_CompleteDate; }
            set { m_CompleteDate = value; }
        }
        /// <summary>
        /// 执行状态。
        /// </summary>
        public RunningStates RunningState
        {
            get { return m_RunningState; }
            set { m_RunningState = value; }
        }

        /// <summary>
        /// 错误信息。
        /// </summary>
        public string Error
        {
            get { return m_Error; }
            set { m_Error = value; }
        }
        /// <summary>
        /// 附加属性。
        /// </summary>
        public IDictionary Attributes
        {
            // Returns the live dictionary, so callers add attributes to it directly;
            // AttributesValue reads its Count, so it is expected to stay non-null.
            get { return m_Attributes; }
            set { m_Attributes = value; }
        }
    }
}
