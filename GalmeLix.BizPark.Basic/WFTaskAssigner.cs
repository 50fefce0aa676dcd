/*
 * Records one assignment of a WFTask to a user, together with the user's name, department and a
 * running state. The constructor gives each assignment a fresh id from IDActor.GetGuid and a
 * Running state. All other members are plain get/set storage with no checks.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 任务分派信息,用来标识一个任务给谁,执行人,由谁负责
    /// </summary>
    [Serializable]
    public class WFTaskAssigner
    {
        #region 私有属性

        private string m_ID;

        /// <summary>
        /// Holds a reference to the task object itself, not just its id, so the assignment can
        /// reach the task's process and state fields directly.
        /// </summary>
        private WFTask m_Task;

        private string m_Userid;
        private string m_UserName;

        private string m_Departmentid;

        private RunningStates m_RunningState;

        #endregion

        #region 构造函数
        public WFTaskAssigner()
        {
            m_ID=IDActor.GetGuid();

            // A new assignment always starts Running, whatever the task's own RunningState is;
            // nothing here keeps the two in step.
            m_RunningState = RunningStates.Running;
        }
        #endregion
        
        #region 属性

        public string ID
        {
            set
            {
                m_ID = value;
            }
            get
            {
                return m_ID;
            }
        }

        public WFTask Task
        {
            set
            {
                m_Task = value;
            }
            get
            {
                return m_Task;
            }
        }

        public string Userid
        {
            set
            {
                m_Userid = value;
            }
            get
            {
                return m_Userid;
            }
        }

        public string UserName
        {
            set
            {
                m_UserName = value;
            }
            get
            {
                return m_UserName;
            }
        }

        public string Departmentid
        {
            set
            {
                m_Departmentid = value;
            }
            get
            {
                return m_Departmentid;
            }
        }

        public RunningStates RunningState
        {
            set
            {
                m_RunningState = value;
            }
            get
            {
              return m_RunningState;
            }
        }
        #endregion

    }
}
