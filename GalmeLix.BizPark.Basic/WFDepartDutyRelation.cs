/*
 * A serializable record linking a user to a department and a duty, with an optional related user
 * and a part-time flag. All identifiers are plain strings, and every property is a get/set wrapper
 * with no checks, so null or empty values pass through unchanged. A new instance gets its ID from
 * IDActor.GetGuid in the constructor, so it already has an identifier before any other field is
 * assigned; Parttime starts as false and the other strings start as null.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>///部门、职位与用户的关系对象。///</summary>
    [Serializable]
    public class WFDepartDutyRelation
    {
        /// <summary>///编号///</summary>
        private string m_ID;

        /// <summary>///部门///</summary>
        private string m_Departmentid;

        /// <summary>///职位///</summary>
        private string m_Dutyid;

        /// <summary>///用户///</summary>
        private string m_Userid;

        /// <summary>///关联用户///</summary>
        private string m_RelateUserid;

        /// <summary>///兼职///</summary>
        private bool m_Parttime;

        /// <summary>///构造函数///</summary>
        public WFDepartDutyRelation()
        {
            // Every new relation gets a fresh identifier here; code that rebuilds an existing
            // relation has to assign ID afterwards, or this generated value remains.
            m_ID = IDActor.GetGuid();
        }
        /// <summary>///编号///</summary>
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
        /// <summary>///部门///</summary>
        public string Departmentid
        {
            get
            {
                return m_Departmentid;
            }
            set
            {
                m_Departmentid = value;
            }
        }
        /// <summary>///职位///</summary>
        public string Dutyid
        {
            get
            {
                return m_Dutyid;
            }
            set
            {
                m_Dutyid = value;
            }
        }
        /// <summary>///用户///</summary>
        public string Userid
        {
            get
            {
                return m_Userid;
            }
            set
            {
                m_Userid = value;
            }
        }
        /// <summary>///关联用户///</summary>
        public string RelateUserid
        {
            get
            {
                return m_RelateUserid;
            }
            set
            {
                m_RelateUserid = value;
            }
        }
        /// <summary>///兼职///</summary>
        public bool Parttime
        {
            get
            {
                return m_Parttime;
            }
            set
            {
                m_Parttime = value;
            }
        }
    }
}
