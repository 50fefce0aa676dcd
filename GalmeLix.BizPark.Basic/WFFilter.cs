/*
 * A sealed filter condition made of four strings: a property type, a property, an operator and a
 * value. None of them is checked or interpreted here, so any combination can be stored, including
 * nulls. XML reading and writing are both handed to XmlSerializeActor's attribute helpers, which
 * receive this object together with the writer or the node.
 */
using System;
using System.Xml;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>///过滤器///</summary>
    [Serializable]
    public sealed class  WFFilter :IXmlSerializable
    {
        #region 变量
        /// <summary>///属性类型///</summary>
        private string m_PropertyType;

        /// <summary>///属性///</summary>
        private string m_Property;

        /// <summary>///操作///</summary>
        private string m_Operator;

        /// <summary>///值///</summary>
        private string m_Value;
        #endregion
        #region 属性
        /// <summary>///属性类型///</summary>
        public string PropertyType
        {
            get
            {
                return m_PropertyType;
            }
            set
            {
                m_PropertyType = value;
            }
        }

        /// <summary>///属性///</summary>
        public string Property
        {
            get
            {
                return m_Property;
            }
            set
            {
                m_Property = value;
            }
        }

        /// <summary>///操作///</summary>
        public string Operator
        {
            get
            {
                return m_Operator;
            }
            set
            {
                m_Operator = value;
            }
        }

        /// <summary>///值///</summary>
        public string Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }
        #endregion
        #region IXmlSerializable成员
        /// <summary>///Xml串行化///</summary>
        /// <param name="Writer">XmlTextWriter</param>
        public void XmlSerialize(XmlTextWriter Writer)
        {
            // Writes this filter through XmlSerializeActor.XmlSerializeAttr; XmlDeserialize uses
            // the matching attribute reader, so both directions go through the same helper class.
            XmlSerializeActor.XmlSerializeAttr(this, Writer);
        }

        /// <summary>///Xml反串行化///</summary>
        /// <param name="node">Xml节点</param>
        public void XmlDeserialize(XmlNode node)
        {
            // Fills the fields of this existing instance from the node rather than returning a new
            // filter.
            XmlSerializeActor.XmlDeserializeAttr(this, node);
        }
        #endregion
    }
}
