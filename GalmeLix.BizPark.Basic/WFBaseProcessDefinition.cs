/*
 * Base class for workflow definition templates. It holds identity (ID, BaseID, Token), descriptive
 * text, owner, version strings, office time and a definition state, and its ComponentModel
 * attributes decide which properties a property grid shows and under which labels. Validate does a
 * minimal Name check that subclasses can extend. The XmlSerialize/XmlDeserialize pair writes and
 * reads the template's values plus one nested OfficeTime element. Each deserialization gives the
 * template a new ID, with BaseID equal to it, before the node's values are applied.
 */
using System;
using System.Data;
using System.Xml;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class WFBaseProcessDefinition : IXmlSerializable
    {
        private string m_BaseID;
        private string m_ID;
        private string m_Name;
        private string m_DisplayName;
        private string m_Description;
        private string m_Owner;
        private string m_PreVersion;
        private string m_Version;
        private string m_Token;
        private string m_Application;
        private DateTime m_CreatedDate;
        private WFOfficeTime m_OfficeTime;
        private DefinitionStates m_State;

        /// <summary>
        /// A new template starts with a creation time of now, an office-time object that
        /// XmlSerialize and XmlDeserialize call into directly, and both version strings at 1.00.
        /// ID, Name, Token and the other strings stay null, and State holds the enum's default
        /// value.
        /// </summary>
        public WFBaseProcessDefinition()
        {
            m_CreatedDate = DateTime.Now;
            m_OfficeTime = new WFOfficeTime();
            m_PreVersion = "1.00";
            m_Version = "1.00";
        }
        /// <summary>
        /// 模板的创建时间
        /// </summary>
        [Browsable(false)]
        public DateTime CreatedDate
        {
            get
            {
                return m_CreatedDate;
            }
            set
            {
                m_CreatedDate = value;
            }
        }
        /// <summary>
        /// 系统生成的实际模板ID，用于详细定义，删除等功能
        /// </summary>
        [Browsable(false)]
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
        /// <summary>
        /// 实际模板对应的原版ID，用于版本追踪
        /// </summary>
        [Browsable(false)]
        public string BaseID
        {
            get
            {
                return m_BaseID;
            }
            set
            {
                m_BaseID = value;
            }
        }
        /// <summary>
        /// 用户自定义的模板名称
        /// </summary>
        [DisplayName("模板名"),
        Category("基本"),
        Description("流程模板的名称"),
        Browsable(true)]
        public virtual string Name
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
        /// <summary>
        /// 用户自定义的模板显示名，界面上显示
        /// </summary>
        [Category("基本"),
        DisplayName("显示名"),
        Browsable(true),
        Description("流程模板的显示名")]
        public virtual string DisplayName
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
        /// <summary>
        /// 用户自定义的模板的说明，用于快速理解模板的初衷
        /// </summary>
        [DisplayName("描述"),
        Browsable(true),
        Description("流程模板的说明"),
        Category("基本")]
        public virtual string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        /// <summary>
        /// 办公时间，办理时效，期望处理期限。流程自动时候该参数
        /// </summary>
        [Browsable(false)]
        public virtual WFOfficeTime OfficeTime
        {
            get
            {
                return m_OfficeTime;
            }
            set
            {
                m_OfficeTime = value;
            }
        }
        /// <summary>
        /// 模板所有者，由该字段区分不同人所建立的流程模板
        /// </summary>
        [DisplayName("所有者"),
        Browsable(true),
        Description("流程模板的创建者"),
        Category("基本")]
        public virtual string Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
            }
        }
        /// <summary>
        /// 模板的前次版本号，用于版本追踪
        /// </summary>
        [Browsable(false)]
        public virtual string PreVersion
        {
            get
            {
                return m_PreVersion;
            }
            set
            {
                m_PreVersion = value;
            }
        }
        /// <summary>
        /// 模板的版本号，通常由小数点前后区命名，如1.01
        /// </summary>
        [DisplayName("版本"),
        Description("流程模板的版本,如： 1.01."),
        Browsable(true),
        Category("基本")]
        public virtual string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }
        /// <summary>
        /// 模板标识数据，流程实例生成时引用该字段，用于实时引用流程模板中的相关设置。
        /// </summary>
        [Browsable(true),
        Category("基本"),
        DisplayName("标识")]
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
        /// <summary>
        /// 公共表单应用，当流程实例生成时根据该字段，在启动，修改流程前捆绑表单
        /// </summary>
        [DisplayName("表单"),
        Browsable(true),
        Description("流程的起始表单或通用表单"),
        Category("基本")]
        public string Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }

        /// <summary>
        /// 表示该模板的状态：初始化，运行，暂停，终止状态
        /// </summary>
        [Browsable(false)]
        public virtual DefinitionStates State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        /// 检查定义的有效性, 无效时抛出异常.
        /// 只进行粗略的检查, 需要在具体的流程类中重载Validate()方法
        /// </summary>
        public virtual void Validate()
        {
            // Only the name is required here: null or an empty string throws a plain Exception,
            // while a name made only of spaces, such as " ", passes.
            if (string.IsNullOrEmpty(this.m_Name))
            {
                throw new Exception("[Name]未设置");
            }
        }

        /// <summary>
        /// 模板字段序列化，包括模板本身和办公时间
        /// </summary>
        /// <param name="Writer"></param>
        public virtual void XmlSerialize(XmlTextWriter Writer)
        {
            // Anything XmlSerializeAttr writes on the current element must come before the
            // OfficeTime child is opened, because XmlTextWriter accepts attributes only before an
            // element's first child. The office time then writes itself inside its own element,
            // which is closed before the method returns.
            XmlSerializeActor.XmlSerializeAttr(this, Writer);
            Writer.WriteStartElement("OfficeTime");
            m_OfficeTime.XmlSerialize(Writer);
            Writer.WriteEndElement();
        }

        public virtual void XmlDeserialize(XmlNode node)
        {
            // A fresh ID is made and BaseID is set equal to it before the node is read. The loaded
            // template is thus its own original version, unless XmlDeserializeAttr assigns these
            // values from the node.
            m_ID = IDActor.GetGuid();
            m_BaseID = m_ID;
            XmlSerializeActor.XmlDeserializeAttr(this, node);

            // Only the first child named OfficeTime is read into the existing office-time object;
            // the match ignores case, so "officetime" also counts. Later matches are skipped by
            // the break, and if none exists the constructor's default is kept.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.Compare(n.Name, "OfficeTime", true) == 0)
                {
                    m_OfficeTime.XmlDeserialize(n);
                    break;
                }
            }
        }
    }
}
