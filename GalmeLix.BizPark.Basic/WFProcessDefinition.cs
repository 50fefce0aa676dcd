/*
 * Holds a workflow process definition: activity definitions keyed by name, six tables of action
 * containers (load, cancel, exit, exception, suspend, resume) and a table of free-form attributes,
 * and reads and writes all of them as XML. XmlDeserialize creates activities through
 * ActivityFactory, registers them, and then has each one read its own node. XmlSerialize writes
 * the base data, then the activities, the action lists and the attributes, in that order. Validate
 * depends on StartActivity and EndActivity, which scan the Activities array for the start and end
 * definition types. DefXml wraps the whole round trip as a string through XmlSerializeActor.
 */
using System;
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
	[Serializable]
	public class WFProcessDefinition : WFBaseProcessDefinition, IWFProcessDefinition, IXmlSerializable
	{
		/// <summary>
		/// 活动定义,用ActivityName做为key,值为IWFActivityDefinition
		/// </summary>
		protected Hashtable		m_Activities		= new Hashtable();
		/// <summary>
		/// 附加属性
		/// </summary>
		private Hashtable		m_Attributes		= new Hashtable();
		/// <summary>
		/// Six action tables, each mapping a container's Name to its WFActionContainer; they are
		/// filled by the Add*Action methods and by XmlDeserialize, and the matching properties
		/// expose them directly.
		/// </summary>
		private IDictionary		m_LoadActions		= new SortHashtable();
		private IDictionary		m_CancelActions		= new SortHashtable();
		private IDictionary		m_ExitActions		= new SortHashtable();
		private IDictionary		m_ExceptionActions	= new SortHashtable();
		private IDictionary		m_SuspendActions	= new SortHashtable();
		private IDictionary		m_ResumeActions		= new SortHashtable();

	    /// <summary>
		/// 构造函数
		/// </summary>
		public WFProcessDefinition()			//构造函数
		{
		}

		#region public method

		/// <summary>
		/// 加入一个节点
		/// </summary>
		/// <param name="activity">一个活动节点对象</param>
		public void AddActivity(IWFActivityDefinition activity)		//加入一个活动对象
		{
			// Keyed by Name, so adding an activity whose name is already present replaces the
			// earlier one; a null activity throws NullReferenceException when Name is read.
			m_Activities[activity.Name] = activity;
		}

		/// <summary>
		/// 通过ID查找活动节点
		/// </summary>
		/// <param name="id">ID</param>
		public IWFActivityDefinition FindActivityByID(string id)		//通过ID查找活动节点
		{
			// Null or empty ids return null at once, so an activity whose ID is empty can never be
			// found here.
			if(id == null || id.Length == 0)
				return null;
			
			// IDs are not keys, so this is a linear scan; with duplicate IDs, which one is
			// returned depends on the table's enumeration order.
			foreach(IWFActivityDefinition activityDef in m_Activities.Values)
			{
				if(id.Equals(activityDef.ID))
					return activityDef;
			}
			return null;
		}

		/// <summary>
		/// 通过名字查找活动节点
		/// </summary>
		/// <param name="name">Name</param>
		public IWFActivityDefinition FindActivityByName(string name)	//通过名字查找活动节点
		{
			if(string.IsNullOrEmpty(name))
				return null;

			// A missing name gives null from the Hashtable indexer, and the as cast also yields
			// null for a stored value that is not an activity definition.
			return m_Activities[name] as IWFActivityDefinition;
		}

		/// <summary>
		/// 移出一个节点
		/// </summary>
		/// <param name="name">活动的名</param>
		public void RemoveActivity(string name)						//移出一个活动节点
		{
			// Removing a name that is absent does nothing; a null name throws
			// ArgumentNullException from Hashtable.
			m_Activities.Remove(name);
		}

		/// <summary>
		/// 移出所有的节点
		/// </summary>
		public void RemoveAllActivities()							//移出所有的活动节点
		{
			m_Activities.Clear();
		}

		/// <summary>
		/// 验证
		/// </summary>
		public override void Validate()									//验证
		{
			// Checks run in order and the first failure throws, so activities are validated only
			// after the base data passes and both the start and end activities are found.
			base.Validate();

			if (StartActivity == null)
				throw new Exception("There is no StartActivity");
			if (EndActivity == null)
				throw new Exception("There is no EndActivity");

			foreach(IWFActivityDefinition d in Activities)
				d.Validate();
		}

		#region LoadActions、CancelActions、ExitActions等操作

		// Actions are keyed by Name: adding one whose name is already present replaces the earlier
		// one, so loading XML again into a definition does not stop at a repeated name.

		public void AddLoadAction(WFActionContainer Container)
		{
			m_LoadActions[Container.Name] = Container;
		}

		public void RemoveLoadAction(string name)
		{
			m_LoadActions.Remove(name);
		}

		public void AddCancelAction(WFActionContainer Container)
		{
			m_CancelActions[Container.Name] = Container;
		}

		public void RemoveCancelAction(string name)
		{
			m_CancelActions.Remove(name);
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

		public void AddSuspendAction(WFActionContainer Container)
		{
			m_SuspendActions[Container.Name] = Container;
		}

		public void RemoveSuspendAction(string name)
		{
			m_SuspendActions.Remove(name);
		}

		public void AddResumeAction(WFActionContainer Container)
		{
			m_ResumeActions[Container.Name] = Container;
		}

		public void RemoveResumeAction(string name)
		{
			m_ResumeActions.Remove(name);
		}

		#endregion
		#region XML序列化与反序列化

		/// <summary>
		/// 从XML节点反序列化
		/// </summary>
		public override void XmlDeserialize(XmlNode node)
		{
			base.XmlDeserialize(node);
			IWFActivityDefinition	activityDef;
			Hashtable				xmlDataTable	= null;

			foreach(XmlNode child in node.ChildNodes)
			{
				if (string.Compare(child.Name,WFXmlDefine.XML_ACTIVITIES,true) == 0)
				{
					// All activities of this element are created and registered before any of them
					// reads its node, so during the second pass every activity from this element
					// already belongs to the definition.
					xmlDataTable = new Hashtable();
					foreach(XmlNode nodeChild in child.ChildNodes)
					{
						// Comments and other non-element nodes carry no attributes and are skipped.
						if (nodeChild.NodeType != XmlNodeType.Element)
							continue;
						// Type and ClassPath are used only when both are present; otherwise
						// ClassName is required, and a node lacking it, or lacking Name below,
						// throws NullReferenceException. XmlSerialize writes only ClassName, so
						// saved files take the second path.
						if ((nodeChild.Attributes["Type"] != null) && (nodeChild.Attributes["ClassPath"] != null))
							activityDef = ActivityFactory.CreateActivity(nodeChild.Attributes["Type"].Value,nodeChild.Attributes["ClassPath"].Value);
						else
							activityDef = ActivityFactory.CreateActivity(nodeChild.Attributes["ClassName"].Value);

						// A null result from the factory skips the node without error.
						if (activityDef != null)
						{
							activityDef.Process	= this;
							activityDef.Name				= nodeChild.Attributes["Name"].Value;
							// With two nodes of the same Name, the later one wins in both this
							// table and the activity table, so only one activity survives, and it
							// reads the later node.
							xmlDataTable[activityDef.Name]	= nodeChild;
							AddActivity(activityDef);
						}
					}

					//　反序列化each Activity
					// Activities the definition held before, or read from an earlier activities
					// element, have no node in this table and are left as they are.
					foreach(IWFActivityDefinition activity in this.Activities)
					{
						XmlNode activityXmlNode = xmlDataTable[activity.Name] as XmlNode;
						if (activityXmlNode != null)
							activity.XmlDeserialize(activityXmlNode);
					}
				}
				else if (string.Compare(child.Name,WFXmlDefine.XML_ACTIONS,true) == 0)
				{
					WFActionContainer container = null;
					foreach(XmlNode listNode in child.ChildNodes)
					{
						// Tag names are compared ignoring case; lists whose names match none of
						// the six tags, and children not named as an action, are skipped.
						if (string.Compare(listNode.Name,WFXmlDefine.XML_LOADACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddLoadAction(container);
								}
							}
						}
						else if (string.Compare(listNode.Name,WFXmlDefine.XML_CANCELACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddCancelAction(container);
								}
							}
						}
						else if (string.Compare(listNode.Name,WFXmlDefine.XML_EXITACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddExitAction(container);
								}
							}
						}
						else if (string.Compare(listNode.Name,WFXmlDefine.XML_EXCEPTIONACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddExceptionAction(container);
								}
							}
						}
						else if (string.Compare(listNode.Name,WFXmlDefine.XML_SUSPENDACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddSuspendAction(container);
								}
							}
						}
						else if (string.Compare(listNode.Name,WFXmlDefine.XML_RESUMEACTIONS,true) == 0)
						{
							foreach(XmlNode actionNode in listNode.ChildNodes)
							{
								if (string.Compare(actionNode.Name,WFXmlDefine.XML_ACTION,true) == 0 )
								{
									container = new WFActionContainer();
									container.XmlDeserialize(actionNode);
									this.AddResumeAction(container);
								}
							}
						}
					}
				}
				else if (string.Compare(child.Name,WFXmlDefine.XML_ATTRIBUTES,true) == 0)
				{
					// Each XML attribute of the element becomes one entry with a string value;
					// existing entries are overwritten by name and the others are kept, since the
					// table is not cleared.
					for (int i=0;i<child.Attributes.Count;i++)
					{
						this.m_Attributes[child.Attributes[i].Name] =  child.Attributes[i].Value;
					}
				}
			}
		}


		/// <summary>
		/// 序列化
		/// </summary>
		public override void XmlSerialize(XmlTextWriter Writer)
		{
			// Base data is written first, then the Activities element, which is written even when
			// there are no activities.
			base.XmlSerialize(Writer);

			Writer.WriteStartElement(WFXmlDefine.XML_ACTIVITIES);
			foreach(IWFActivityDefinition def in this.Activities)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_ACTIVITY);
				// XmlDeserialize creates each activity from its ClassName token (the library's
				// activity class it is or derives from) and registers it by Name.
				Type type = def.GetType();
				// Walks up from the runtime type to the first ancestor whose full name has the
				// library prefix and suffix; if no type in the chain matches, type becomes null
				// past object and FullName throws.
				while (!type.FullName.StartsWith(ResourceStrings.ActivityTypePrefix) || !type.FullName.EndsWith(ResourceStrings.ActivityTypeSuffix))
					type = type.BaseType;
				// ClassName is the full name with the prefix and suffix stripped: a 12-character
				// name with a 3-character prefix and a 4-character suffix gives Substring(3, 5),
				// the 5 middle characters.
				Writer.WriteAttributeString("ClassName", type.FullName.Substring(ResourceStrings.ActivityTypePrefix.Length,
					type.FullName.Length - ResourceStrings.ActivityTypePrefix.Length - ResourceStrings.ActivityTypeSuffix.Length));
				// Both attributes must be written before def.XmlSerialize adds child content,
				// since XmlTextWriter cannot add attributes to an element once content is written.
				Writer.WriteAttributeString("Name", def.Name);
				def.XmlSerialize(Writer);
				Writer.WriteEndElement();
			}
			Writer.WriteEndElement();

			WFActionContainer container = null;
			// The Actions element is always written, but each list only when it has entries; this
			// list order differs from the reading order, which does not matter because the reader
			// matches lists by tag name.
			Writer.WriteStartElement(WFXmlDefine.XML_ACTIONS);
			if(this.m_LoadActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_LOADACTIONS);

				foreach(object key in m_LoadActions.Keys)
				{
					container = m_LoadActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}

			if(this.m_CancelActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_CANCELACTIONS);

				foreach(object key in m_CancelActions.Keys)
				{
					container = m_CancelActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}

			if(this.m_ExitActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_EXITACTIONS);

				foreach(object key in m_ExitActions.Keys)
				{
					container = m_ExitActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}

			if(this.m_SuspendActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_SUSPENDACTIONS);

				foreach(object key in m_SuspendActions.Keys)
				{
					container = m_SuspendActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}

			if(this.m_ResumeActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_RESUMEACTIONS);

				foreach(object key in m_ResumeActions.Keys)
				{
					container = m_ResumeActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}

			if(this.m_ExceptionActions.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_EXCEPTIONACTIONS);

				foreach(object key in m_ExceptionActions.Keys)
				{
					container = m_ExceptionActions[key] as WFActionContainer;
					Writer.WriteStartElement(WFXmlDefine.XML_ACTION);
					container.XmlSerialize(Writer);
					Writer.WriteEndElement();
				}

				Writer.WriteEndElement();
			}
			Writer.WriteEndElement();

			// The Attributes element is left out when the table is empty.
			if( this.m_Attributes.Count>0)
			{
				Writer.WriteStartElement(WFXmlDefine.XML_ATTRIBUTES);
				foreach(DictionaryEntry p in this.m_Attributes)
				{
					// Keys and values are written with ToString, so non-string values are saved as
					// text. A null value is left out and reads back as null.
					if (p.Value != null)
						Writer.WriteAttributeString(p.Key.ToString(),p.Value.ToString());
				}
				Writer.WriteEndElement();
			}
		}

		#endregion

		#endregion

		#region public properties

		/// <summary>
		/// 附加属性
		/// </summary>
		[Browsable(false)]
		public object this[string name]
		{ 
			// A missing name reads as null, the same as a name stored with a null value; a null
			// name throws.
			get{return this.m_Attributes[name];} 
			set{this.m_Attributes[name] = value;} 
		}
		/// <summary>
		/// 所有节点
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition[]	Activities					// 所有定义的节点
		{
			get
			{
				lock(m_Activities)
				{
					// The lock is held only while the array is built from the table; every read of
					// this property, as in StartActivity, EndActivity and Validate, builds the
					// array again.
					return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),m_Activities);
				}
			}
		}	

		/// <summary>
		/// 附加属性表
		/// </summary>
		[Browsable(false)]
		public IDictionary Attributes
		{
			// Returns the table itself, so changes made through it show up in the indexer and in
			// XmlSerialize.
			get{return m_Attributes;}
		}


		/// <summary>
		/// 开始节点
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition StartActivity						//开始节点
		{
			get
			{
				// The first WFStartActivityDefinition, or subclass, in the array's order is
				// returned, or null when there is none, which Validate reports as an error; with
				// several, which one is returned depends on that order.
				IWFActivityDefinition result = null;
				foreach(IWFActivityDefinition def in this.Activities)
					if (def is WFStartActivityDefinition)
					{
						result = def;
						break;
					}

				return result;
			}
		}

		/// <summary>
		/// 结尾节点
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition EndActivity						//结尾节点
		{
			get
			{
				// Same scan as StartActivity, for WFEndActivityDefinition.
				IWFActivityDefinition result = null;
				foreach(IWFActivityDefinition def in this.Activities)
					if (def is WFEndActivityDefinition)
					{
						result = def;
						break;
					}

				return result;
			}
		}

		[Browsable(false)]
		public virtual IDictionary LoadActions
		{
			// The action tables are returned directly; entries added through them are written by
			// XmlSerialize just like those from the Add methods.
			get {return	this.m_LoadActions;}
		}

		[Browsable(false)]
		public virtual IDictionary CancelActions
		{
			get {return	this.m_CancelActions;}
		}

		[Browsable(false)]
		public virtual IDictionary ExitActions
		{
			get{ return	this.m_ExitActions;}
		}

		[Browsable(false)]
		public virtual IDictionary ExceptionActions
		{
			get {return this.m_ExceptionActions;}
		}

		[Browsable(false)]
		public virtual IDictionary SuspendActions
		{
			get{ return	this.m_SuspendActions;}
		}

		[Browsable(false)]
		public virtual IDictionary ResumeActions
		{
			get {return this.m_ResumeActions;}
		}

		protected string DefXml
		{
			get
			{
				// Serializes the whole definition through XmlSerializeActor under a root element
				// named root.
				return XmlSerializeActor.SerializeToXml(this,"root");
			}
			
			set
			{
				// Null or empty text leaves the definition unchanged; any other text is read into
				// this same instance rather than into a new one.
				if(string.IsNullOrEmpty(value))
					return;

				XmlSerializeActor.DeserializeFromXml(this,value);
			}
		}

		#endregion

	}
}
