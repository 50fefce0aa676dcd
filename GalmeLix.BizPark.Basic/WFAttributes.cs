/*
 * Stores a set of named values, such as an activity's fields, in a Hashtable and exposes them as a
 * DictionaryEntry array, a form that XML serialization can handle. The protected Data property
 * turns the whole set into one XML string or reads it back from one. SetValue marks the set as
 * changed through Update, and reading Data clears that mark.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class WFAttributes
    {
        /// <summary>
        /// Every new set gets its own ID; CreateInstance overwrites it with the owner's ID.
        /// </summary>
        private string m_ID = IDActor.GetGuid();
        protected Hashtable m_Attributes = new Hashtable();
        public bool Update;

        public WFAttributes()
        {
        }

        public static WFAttributes CreateInstance(string ID, DictionaryEntry[] Dictionary)
        {
            WFAttributes Instance = new WFAttributes();
            Instance.ID = ID;
            Instance.Attributes = Dictionary;
            return Instance;
        }

        /// <summary>
        /// The dictionary is first turned into a DictionaryEntry array, then back into a Hashtable
        /// by the Attributes setter.
        /// </summary>
        public static WFAttributes CreateInstance(string ID, IDictionary Dictionary)
        {
            WFAttributes Instance = new WFAttributes();
            Instance.ID = ID;
            Instance.Attributes = ConvertActor.FromHashTable(Dictionary);
            return Instance;
        }

        public DictionaryEntry[] Attributes
        {
            get
            {
                return ConvertActor.FromHashTable(m_Attributes);

            }
            set
            {
                m_Attributes = ConvertActor.FromDictionaryEntryArray(value);

            }
        }

        public object GetValue(string name)
        {
            // A missing name yields null, as Hashtable's indexer does.
            return m_Attributes[name];
        }

        public void SetValue(string name, object value)
        {
            m_Attributes[name] = value;
            Update = true;
        }

        public int Count
        {
            get { return m_Attributes.Count; }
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

        protected string Data
        {
            get
            {
                // Reading the XML counts as saving the changes, so the dirty flag is cleared even
                // when the set is empty and an empty string comes back.
                Update = false;
                if (m_Attributes.Count > 0)
                {
                    return XmlSerializeActor.SerializeToXml(ConvertActor.FromHashTable(m_Attributes));
                   
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // A null or empty string leaves the current values untouched instead of clearing
                // them.
                if (string.IsNullOrEmpty(value))
                    return;
                DictionaryEntry[] Attrs = XmlSerializeActor.DeserializeFromXml(typeof(DictionaryEntry[]), value) as DictionaryEntry[];
                m_Attributes = ConvertActor.FromDictionaryEntryArray(Attrs);
            }
        }
    }
}
