/*
 * Holds a participant record: a generated ID, a name, a creation time and three free-form custom
 * string attributes, all as plain read/write properties.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class WFActor
    {
        private string m_ID;
        private string m_Name;
        private DateTime m_CreateDate;
        /// <summary>
        /// The three custom attributes have no fixed meaning here; they start null and are set only
        /// through their properties.
        /// </summary>
        private string m_CustomAttr1;
        private string m_CustomAttr2;
        private string m_CustomAttr3;

        /// <summary>
        /// Each new actor gets a fresh ID from IDActor.GetGuid and a local creation time from
        /// DateTime.Now; both setters allow these to be replaced afterwards.
        /// </summary>
        public WFActor()
        {
            m_ID = IDActor.GetGuid();
            m_CreateDate = DateTime.Now;
        }

        public string ID
        {
            get
            {
                return this.m_ID;
            }
            set
            {
                this.m_ID = value;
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

        public System.DateTime CreateDate
        {
            get
            {
                return m_CreateDate;
            }
            set
            {
                m_CreateDate = value;
            }
        }

        public string CustomAttr1
        {
            get
            {
                return m_CustomAttr1;
            }
            set
            {
                m_CustomAttr1 = value;
            }
        }

        public string CustomAttr2
        {
            get
            {
                return m_CustomAttr2;
            }
            set
            {
                m_CustomAttr2 = value;
            }
        }

        public string CustomAttr3
        {
            get
            {
                return m_CustomAttr3;
            }
            set
            {
                m_CustomAttr3 = value;
            }
        }
    }
}
