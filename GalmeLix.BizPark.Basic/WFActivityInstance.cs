/*
 * Represents one running step of a workflow process. CreateInstance builds it from an activity
 * definition and its process instance, copying the definition's name, display name and token and
 * giving it its own fields keyed by the activity's ID. Links to the definition and the process are
 * kept both as objects and as strings (Token, ProcInstID, Name). An instance that holds only the
 * strings can therefore find its process again through WFCacheManager's process-instance cache,
 * and then find its definition by name.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class WFActivityInstance:IWFActivityInstance
    {
        private IWFActivityDefinition m_ActivityDefinition;
        private IWFProcessInstance m_ProcInst;
        private WFAttributes m_Fields;
        private ActivityStates m_ActivityState;

        private string m_ID;
        private string m_Name;
        private string m_DisplayName;
        private int m_Session;
        private int m_CompleteSession;
        private string m_ProcInstID;
        private string m_Token;

        /// <summary>
        /// A new instance gets a fresh ID, zeroed session counters and the Initialization state;
        /// CreateInstance fills in the rest.
        /// </summary>
        public WFActivityInstance()
        {
            m_ID = IDActor.GetGuid();
            m_Session = 0;
            m_CompleteSession = 0;
            m_ActivityState = ActivityStates.Initialization;
        }

        public static WFActivityInstance CreateInstance(IWFActivityDefinition ActivityDefinition, IWFProcessInstance ProcessInstance)
        {
            WFActivityInstance Instance = new WFActivityInstance();
            // Assigning through the setters rather than the fields also copies the definition's
            // Token and the process's ID into Token and ProcInstID.
            Instance.ActivityDefinition = ActivityDefinition;
            Instance.Name = ActivityDefinition.Name;
            Instance.DisplayName = ActivityDefinition.DisplayName;
            Instance.ProcInst = ProcessInstance;
            // The fields object takes this activity's ID, so WFCacheManager.AddAttributes would
            // key it under the same ID as the activity.
            Instance.Fields = WFAttributes.CreateInstance(Instance.ID, ActivityDefinition.Fields);
            return Instance;
        }

        public IWFActivityDefinition ActivityDefinition
        {
            get
            {
                // The definition is resolved lazily: when none is held, the process's definition
                // is searched by this activity's Name. If ProcInst is also unavailable, the result
                // stays null and the lookup is tried again on the next read.
                if (m_ActivityDefinition == null && this.ProcInst != null)
                    m_ActivityDefinition = this.ProcInst.ProcessDefinition.FindActivityByName(m_Name);

                return m_ActivityDefinition;
            }
            set
            {
                m_ActivityDefinition = value;
                Token = m_ActivityDefinition.Token;
            }
        }

        public IWFProcessInstance ProcInst
        {
            get
            {
                // When only ProcInstID is known, the process is fetched from the cache; a miss
                // leaves the field null, so each later read asks the cache again.
                if (m_ProcInst == null)
                {
                    m_ProcInst = WFCacheManager.Instance.FindProcessInstances(this.ProcInstID);
                }
                return m_ProcInst;
            }
            set
            {
                m_ProcInst = value;
                ProcInstID = m_ProcInst.ID;
            }
        }

        public WFAttributes Fields
        {
            get
            {
                return m_Fields;
            }
            set
            {
                m_Fields = value;
            }
        }

        public ActivityStates ActivityState
        {
            get
            {
                return m_ActivityState;
            }
            set
            {
                m_ActivityState = value;
            }
        }

        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
            }
        }

        public int Session
        {
            get
            {
                return m_Session;
            }
            set
            {
                m_Session = value;
            }
        }

        public int CompleteSession
        {
            get
            {
                return m_CompleteSession;
            }
            set
            {
                m_CompleteSession = value;
            }
        }

        public string ProcInstID
        {
            get
            {
                return m_ProcInstID;
            }
            set
            {
                m_ProcInstID = value;
            }
        }

        public string Token
        {
            get
            {
                return m_Token;
            }
            set
            {
                m_Token = value;
            }
        }
    }
}
