/*
 * Defines the abstract base for workflow activity nodes. Each node carries a name, display name,
 * description, ID, assembly and type names, a free-form field table and six lists of action
 * containers keyed by action name. The Add and Remove methods and the exposed dictionaries edit
 * those lists. XmlSerialize and XmlDeserialize turn the whole node into an element with
 * attributes, an optional Fields child and an Actions child that holds one sub-element per
 * non-empty list. Loopself and Validate are checks run against the node's name, and in this class
 * the token is set only while reading XML.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    ///流程活动节点的基类, 软件中的具体活动节点都应继承于此类
    /// </summary>
    [Serializable]
    public abstract class WFActivityDefinition : IWFActivityDefinition, IXmlSerializable
    {
        #region 成员变量

        string m_Description;
        string m_DisplayName;
        string m_ID;
        string m_Name;
        IWFProcessDefinition m_Process;
        string m_AssemblyFullName;
        string m_TypeFullName;
        /// <summary>
        /// Free-form per-node values shared by the indexer and the Fields property. Looking up a
        /// missing name returns null, and a null name throws on set.
        /// </summary>
        System.Collections.Hashtable m_Fields = new System.Collections.Hashtable();
        /// <summary>
        /// Starts empty and has no public setter, so here it changes only when XmlDeserialize reads
        /// the Token attribute; subclasses are the only other writers.
        /// </summary>
        protected string m_Token = string.Empty;

        //活动节点上可能出现的6种Action, 每类可能有1个或多个Action
        //key为Action的唯一名称, value为Action(WFActionContainer)对象
        System.Collections.IDictionary m_LoadActions = new SortHashtable();
        System.Collections.IDictionary m_PerformActions = new SortHashtable();
        System.Collections.IDictionary m_ExitActions = new SortHashtable();
        System.Collections.IDictionary m_ExceptionActions = new SortHashtable();
        System.Collections.IDictionary m_TimeoutActions = new SortHashtable();
        System.Collections.IDictionary m_CompleteTaskActions = new SortHashtable();

        #endregion 成员变量

        #region 构造
        /// <summary>
        /// Every string field starts null, including ID; XmlDeserialize is the only place in this
        /// class that assigns a generated ID.
        /// </summary>
        public WFActivityDefinition()
        {
        }
        #endregion 构造

        #region 公共方法

        /// <summary>
        /// 检测本节点是否具有自环状态
        /// </summary>
        public bool Loopself(IWFActivityDefinition[] outgoings)
        {
            // Names are compared with ordinal, case-sensitive equality, so any outgoing node that
            // shares this node's name counts as a self-loop. For example, Name "A" with outgoings
            // [B, A] returns true at index 1. An empty array returns false, and a null array or
            // null element throws.
            for (int i = 0; i < outgoings.Length; i++)
            {
                if (this.Name == outgoings[i].Name)
                {
                    return true;
                }
            }
            return false;
        }

        //检测本节点的参数是否合法
        public virtual void Validate()
        {
            // Only the name is checked, and a null or empty Name throws a plain Exception.
            // Overrides that add their own checks keep this one only if they call base.Validate().
            if (String.IsNullOrEmpty(this.m_Name))
            {
                throw new Exception("节点名称不能为空");
            }
        }


        /// <summary>
        /// The action's Name is the key, so adding a second action with the same name replaces the
        /// first, and a null Name throws ArgumentNullException. The other Add methods follow the
        /// same rule for their own lists.
        /// </summary>
        public void AddLoadAction(WFActionContainer Container)
        {
            m_LoadActions[Container.Name] = Container;
        }

        /// <summary>
        /// Removal uses the same Name key that was captured when the container was added, so a
        /// container renamed after adding still sits under its old key.
        /// </summary>
        public void RemoveLoadAction(string name)
        {
            m_LoadActions.Remove(name);
        }

        public void AddPerformAction(WFActionContainer Container)
        {
            m_PerformActions[Container.Name] = Container;
        }

        public void RemovePerformAction(string name)
        {
            m_PerformActions.Remove(name);
        }

        public void AddExitAction(WFActionContainer Container)
        {
            m_ExitActions[Container.Name] = Container;
        }

        public void RemoveExitAction(string name)
        {
            m_ExitActions.Remove(name);
        }

        public void AddExceptionAction(WFActionContainer Container)
        {
            m_ExceptionActions[Container.Name] = Container;
        }

        public void RemoveExceptionAction(string name)
        {
            m_ExceptionActions.Remove(name);
        }

        public void AddTimeoutAction(WFActionContainer Container)
        {
            m_TimeoutActions[Container.Name] = Container;
        }
        
        public void RemoveTimeoutAction(string name)
        {
            m_TimeoutActions.Remove(name);
        }

        public void AddCompleteTaskAction(WFActionContainer Container)
        {
            m_CompleteTaskActions[Container.Name] = Container;
        }

        public void RemoveCompleteTaskAction(string name)
        {
            m_CompleteTaskActions.Remove(name);
        }

        #endregion 公共方法

        #region IXmlSerializable 成员

        /// <summary>
        /// Existing fields and action lists are not cleared first. Deserializing into a node that
        /// already has content therefore merges: repeated keys are overwritten and all others stay.
        /// </summary>
        public virtual void XmlDeserialize(XmlNode node)
        {
            //初始化默认的GUID
            this.m_ID = IDActor.GetGuid();

            // This runs after the GUID is assigned, so any ID the attribute pass copies from the
            // node replaces the generated one; otherwise the new GUID stays.
            XmlSerializeActor.XmlDeserializeAttr(this, node);
            // The Token attribute is required. When it is missing, Attributes["Token"] returns
            // null and reading Value throws NullReferenceException.
            this.m_Token = node.Attributes["Token"].Value;
            //节点列表(节点字段,Action动作)
            foreach (XmlNode n in node.ChildNodes)
            {
                //节点字段
                if (string.Compare(n.Name, "Fields", true) == 0)
                {
                    // Element names are matched ignoring case. Every attribute of a Fields element
                    // becomes a string entry, and several Fields elements merge into one table,
                    // with the later value winning for a repeated name.
                    for (int i = 0; i < n.Attributes.Count; ++i)
                    {
                        this.m_Fields[n.Attributes[i].Name] = n.Attributes[i].Value;
                    }
                }
                //节点列表
                else if (string.Compare(n.Name, "Actions", true) == 0)
                {
                    // One variable is reused, but each Action element gets a fresh container, so
                    // no two list entries share an object.
                    WFActionContainer container = null;
                    //Action动作
                    foreach (XmlNode actionNode in n.ChildNodes)
                    {
                        //Load 动作
                        if (string.Compare(actionNode.Name, "LoadActions", true) == 0)
                        {
                            // Children not named Action, such as comments or whitespace, are
                            // skipped, and so are list elements with unknown names.
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    // Goes through AddLoadAction, so of two Action elements with
                                    // the same Name in one list the last one is kept.
                                    this.AddLoadAction(container);
                                }
                            }
                        }
                        else if (string.Compare(actionNode.Name, "PerformActions", true) == 0)
                        {
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    this.AddPerformAction(container);
                                }
                            }
                        }
                        else if (string.Compare(actionNode.Name, "ExitActions", true) == 0)
                        {
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    this.AddExitAction(container);
                                }
                            }
                        }
                        else if (string.Compare(actionNode.Name, "ExceptionActions", true) == 0)
                        {
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    this.AddExceptionAction(container);
                                }
                            }
                        }
                        else if (string.Compare(actionNode.Name, "TimeoutActions", true) == 0)
                        {
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    this.AddTimeoutAction(container);
                                }
                            }
                        }
                        else if (string.Compare(actionNode.Name, "CompleteTaskActions", true) == 0)
                        {
                            foreach (XmlNode item in actionNode.ChildNodes)
                            {
                                if (string.Compare(item.Name, "Action", true) == 0)
                                {
                                    container = new WFActionContainer();
                                    container.XmlDeserialize(item);
                                    this.AddCompleteTaskAction(container);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes into an element that the caller has already started and will close. Attributes
        /// must come before any child element, so the attribute pass and Token are written first.
        /// </summary>
        public virtual void XmlSerialize(XmlTextWriter Writer)
        {
            XmlSerializeActor.XmlSerializeAttr(this, Writer);
            Writer.WriteAttributeString("Token", this.m_Token);
            // The Fields element is left out when the table is empty; deserializing then gives an
            // empty table either way.
            if (this.m_Fields.Count > 0)
            {
                Writer.WriteStartElement("Fields");
                foreach (System.Collections.DictionaryEntry de in this.m_Fields)
                {
                    // Keys become XML attribute names, so every field name must be a legal XML
                    // name and unique; values go through ToString, so objects set through the
                    // indexer come back from XML as strings. A null value is left out.
                    if (de.Value != null)
                        Writer.WriteAttributeString(de.Key.ToString(), de.Value.ToString());
                }
                Writer.WriteEndElement();
            }

            WFActionContainer cont = null;

            // Actions is always written, even when every list is empty. Empty lists are left out,
            // which still round-trips because XmlDeserialize leaves a missing list empty.
            Writer.WriteStartElement("Actions");
            if (m_LoadActions.Count > 0)
            {
                Writer.WriteStartElement("LoadActions");
                foreach (object key in m_LoadActions.Keys)
                {
                    // Values are cast with as. An entry put directly into one of the exposed
                    // dictionaries that is not a WFActionContainer becomes null here, and
                    // cont.XmlSerialize then throws.
                    cont = m_LoadActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            if (m_PerformActions.Count > 0)
            {
                Writer.WriteStartElement("PerformActions");
                foreach (object key in m_PerformActions.Keys)
                {
                    cont = m_PerformActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            if (m_ExitActions.Count > 0)
            {
                Writer.WriteStartElement("ExitActions");
                foreach (object key in m_ExitActions.Keys)
                {
                    cont = m_ExitActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            // Lists are written in Load, Perform, Exit, Timeout, Exception, CompleteTask order,
            // which differs from the field order. XmlDeserialize matches each list by element
            // name, so the order does not matter on reading.
            if (m_TimeoutActions.Count > 0)
            {
                Writer.WriteStartElement("TimeoutActions");
                foreach (object key in m_TimeoutActions.Keys)
                {
                    cont = m_TimeoutActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            if (m_ExceptionActions.Count > 0)
            {
                Writer.WriteStartElement("ExceptionActions");
                foreach (object key in m_ExceptionActions.Keys)
                {
                    cont = m_ExceptionActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            if (m_CompleteTaskActions.Count > 0)
            {
                Writer.WriteStartElement("CompleteTaskActions");
                foreach (object key in m_CompleteTaskActions.Keys)
                {
                    cont = m_CompleteTaskActions[key] as WFActionContainer;
                    Writer.WriteStartElement("Action");
                    cont.XmlSerialize(Writer);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
        }

        #endregion IXmlSerializable 成员

        #region 属性

        /// <summary>
        /// Writes add or replace an entry, and a null name throws ArgumentNullException from the
        /// Hashtable. Reads return null for an unknown name.
        /// </summary>
        [Browsable(false)]
        public Object this[string name]
        {
            get { return m_Fields[name]; }
            set { m_Fields[name] = value; }
        }

        /// <summary>
        /// Returns the live table, so changes made through it act the same as the indexer and are
        /// serialized.
        /// </summary>
        [Browsable(false)]
        public System.Collections.IDictionary Fields
        {
            get { return m_Fields; }
        }

        [Browsable(true)]
        [Category("基本")]
        [DisplayName("描述")]
        [Description("活动节点的说明")]
        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// ReadOnly only affects a property grid; the setter stays public, and code can still
        /// change DisplayName and Name.
        /// </summary>
        [DisplayName("显示名")]
        [Description("活动节点的显示名")]
        [Category("基本")]
        [Browsable(true)]
        [ReadOnly(true)]
        public virtual string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        /// <summary>
        /// Hidden from the property grid. It is set to a new GUID at the start of XmlDeserialize
        /// before the node's attributes are read.
        /// </summary>
        [Browsable(false)]
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        [Browsable(false)]
        public string AssemblyFullName
        {
            get { return m_AssemblyFullName; }
            set { m_AssemblyFullName = value; }
        }

        [Browsable(false)]
        public string TypeFullName
        {
            get { return m_TypeFullName; }
            set { m_TypeFullName = value; }
        }

        [Browsable(true)]
        [Category("基本")]
        [DisplayName("活动名")]
        [Description("活动的名称")]
        [ReadOnly(true)]
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        [Browsable(false)]
        public IWFProcessDefinition Process
        {
            get { return m_Process; }
            set { m_Process = value; }
        }

        [Browsable(false)]
        public virtual string Token
        {
            get { return this.m_Token; }
        }

        /// <summary>
        /// Each list property returns the live dictionary. Adding through it bypasses the Add
        /// methods, so the key need not match the container's Name, and the value need not be a
        /// container until serialization casts it.
        /// </summary>
        [Browsable(false)]
        public virtual System.Collections.IDictionary LoadActions
        {
            get { return this.m_LoadActions; }
        }

        [Browsable(false)]
        public virtual System.Collections.IDictionary PerformActions
        {
            get { return this.m_PerformActions; }
        }

        [Browsable(false)]
        public virtual System.Collections.IDictionary ExitActions
        {
            get { return this.m_ExitActions; }
        }

        [Browsable(false)]
        public virtual System.Collections.IDictionary ExceptionActions
        {
            get { return this.m_ExceptionActions; }
        }

        [Browsable(false)]
        public virtual System.Collections.IDictionary TimeoutActions
        {
            get { return this.m_TimeoutActions; }
        }

        [Browsable(false)]
        public virtual System.Collections.IDictionary CompleteTaskActions
        {
            get { return this.m_CompleteTaskActions; }
        }

        #endregion 属性
    }
}
