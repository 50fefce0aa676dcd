/*
 * Holds one serializable workflow task record: its identity, the activity and process instance it
 * belongs to, assignment fields, state enums and dates. CreateInstance copies the activity id,
 * display name, instance id and dates from a WFStateTrack, then sets the task to assigned, running
 * and normal priority. When the process instance cache finds that instance, CreateInstance also
 * fills in the process name, display name, definition name and token from it. Every other member
 * is a plain get/set pair with no checks, so callers must keep related fields, such as ProcInstID
 * and StateTrack, consistent with each other.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 任务
    /// </summary>
    [Serializable]
    public class WFTask
    {
        #region 私有属性
        /// <summary>
        /// The constructor sets this to a fresh id from IDActor.GetGuid, so every task, including
        /// one built by CreateInstance, starts with an id; the public setter can still replace it.
        /// </summary>
        private string m_ID;
        /// <summary>
        /// Backs SuperTaskID; nothing in this class assigns it, so it stays null until a caller
        /// does.
        /// </summary>
        private string m_PTaskID;
        private string m_DisplayName;
        private string m_ProcInstID;
        private string m_ActivityID;
        private WFStateTrack m_Track;


        private string m_Userid;
        private string m_Departmentid;
        private string m_Principal;
        private string m_Participant;
        private string m_Departmentname;
        private string m_Task;
        /// <summary>
        /// Has no initializer, so it reads DateTime.MinValue until set, unlike CompleteDate and
        /// DueDate, which start at Constants.NullDate.
        /// </summary>
        private DateTime m_StartDate ;
        /// <summary>
        /// Stays at Constants.NullDate until a caller assigns CompleteDate, because CreateInstance
        /// never touches it.
        /// </summary>
        private DateTime m_CompleteDate =Constants.NullDate;
        /// <summary>
        /// Starts at Constants.NullDate, but CreateInstance overwrites it with the track's DueDate.
        /// </summary>
        private DateTime m_DueDate = Constants.NullDate;
        private TaskStates m_TaskStates;
        private RunningStates m_RunningState;
        private Priorities m_Priority;

        //流程名称
        private string m_ProcName;
        //流程显示名
        private string m_ProcDisplayName;
        //流程定义名
        private string m_ProcDefName;

        /// <summary>
        /// Filled only by CreateInstance from the cached process instance; it remains null when the
        /// instance is not in the cache.
        /// </summary>
        private string m_Token;

        /// <summary>
        /// Backs Index; nothing in this class reads or writes it, so it defaults to 0.
        /// </summary>
        private int m_Index;
        #endregion

        #region 构造函数
        public WFTask()
        {
            m_ID=IDActor.GetGuid();
           
        }

        /// <summary>
        /// 使用状态跟踪信息创建一个任务实例
        /// </summary>
        /// <param name="Track"></param>
        /// <returns></returns>
        public static WFTask CreateInstance(WFStateTrack Track)
        {
            // Uses the parameterless constructor, so the returned task already carries its
            // generated ID.
            WFTask ret = new WFTask();
            // Track must not be null: this first member access would throw a
            // NullReferenceException.
            ret.ActivityID = Track.ActivityID;
            ret.StateTrack = Track;
            ret.DisplayName = Track.DisplayName;
            ret.ProcInstID = Track.ProcInstID;
            ret.StartDate=Track.StartDate;
            ret.DueDate = Track.DueDate;
            // The initial states are fixed regardless of the track; callers change them afterwards
            // through the setters.
            ret.TaskStates = TaskStates.Assign;
            ret.RunningState=RunningStates.Running;
            ret.Priority = Priorities.Normal;
            // Looks up the live instance by the track's ProcInstID; a miss is not an error and
            // leaves ProcName, ProcDisplayName, ProcDefName and Token null.
            IWFProcessInstance process=WFCacheManager.Instance.FindProcessInstances(Track.ProcInstID);
            if (process != null)
            {
                ret.ProcName = process.Name;
                ret.ProcDisplayName = process.DisplayName;

                ret.ProcDefName = process.ProcessDefinition.Name;
                ret.Token = process.Token;
            }
            // The new task is only returned, not stored anywhere here, so the caller decides
            // whether it is persisted or cached.
            return ret;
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

        /// <summary>
        /// Exposes the parent-task field m_PTaskID under a different public name.
        /// </summary>
        public string SuperTaskID
        {
            set
            {
                m_PTaskID = value;
            }
            get
            {
                return m_PTaskID;
            }
        }
        public string DisplayName
        {
            set
            {
                m_DisplayName=value;
            }
            get
            {
                return m_DisplayName;
            }
        }

        public string Token
        {
            set
            {
                m_Token = value;
            }
            get
            {
                return m_Token;
            }
        }

        public string ActivityID
        {
            set
            {
                m_ActivityID = value;
            }
            get
            {
                return m_ActivityID;
            }
        }

        public string ProcInstID
        {
            set
            {
                m_ProcInstID = value;
            }
            get
            {
                return m_ProcInstID;
            }
        }

        public WFStateTrack StateTrack
        {
            set
            {
                m_Track=value;
            }
            get
            {
                return m_Track;
            }
        }

        public string Userid
        {
            set
            {
                m_Userid=value;
            }
            get
            {
                return m_Userid;
            }
        }

        public string Principal
        {
            set
            {
                m_Principal = value;
            }
            get
            {
                return m_Principal;
            }
        }

        public string Participant
        {
            set
            {
                m_Participant=value;
            }
            get
            {
                return m_Participant;
            }
        }

            
        public Priorities Priority
        {
            set
            {
                m_Priority = value;
            }
            get
            {
                return m_Priority;
            }

        }
        public TaskStates TaskStates
        {
            set
            {
                m_TaskStates = value;
            }
            get
            {
                return m_TaskStates;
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

        /// <summary>
        /// Returns DateTime.MinValue for a task created with new whose start date was never
        /// assigned.
        /// </summary>
        public DateTime StartDate
        {
            set
            {
                m_StartDate = value;
            }
            get
            {
                return m_StartDate;

            }
        }

        public DateTime DueDate
        {
            set
            {
                m_DueDate = value;
            }
            get
            {
                return m_DueDate;
            }

        }

        /// <summary>
        /// Returns Constants.NullDate until a caller sets a completion date.
        /// </summary>
        public DateTime CompleteDate
        {
            set
            {
                m_CompleteDate = value;
            }
            get
            {
                return m_CompleteDate;
            }
        }

        public string Task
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

        /// <summary>
        /// 过程名称
        /// </summary>
        public string ProcName
        {
            set
            {
                m_ProcName=value;
            }
            get
            {
                return m_ProcName;
            }
        }

        /// <summary>
        /// 流程显示名
        /// </summary>
        public string ProcDisplayName
        {
            set
            {
                m_ProcDisplayName=value;
            }
            get
            {
                return m_ProcDisplayName;
            }
        }

        /// <summary>
        ///  流程定义名
        /// </summary>
        public string ProcDefName
        {
            set
            {
                m_ProcDefName = value;
            }
            get
            {
                return m_ProcDefName;
            }
        }

        public string Departmentid
        {
            set
            {
                m_Departmentid=value;
            }
            get
            {
                return m_Departmentid;
            }
        }
        public int Index
        {
            set
            {
                m_Index = value;
            }
            get
            {
                return m_Index;
            }
        }
        
        public string DepartmentName
        {
            set
            {
                m_Departmentname=value;
            }
            get
            {
                return m_Departmentname;
            }
        }
        #endregion
    }
}
