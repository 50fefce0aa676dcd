/*
 * Represents one branch of a voting activity: a name, a list of WFFilter conditions with an
 * AndOperation flag that defaults to true, and successor activities held in a Hashtable keyed by
 * name. It writes its attributes through XmlSerializeActor, followed by Filter and FollowActivity
 * child elements. On reading, it resolves each FollowActivity name back to a definition through
 * Parent.Process, so Parent must be assigned first.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;


namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 分支
	/// </summary>
	[Serializable]
	public sealed class WFWarder:IXmlSerializable
	{
		//图形化支持,为增强系统可扩展性,使用IWFActityDefinition接口类型
		private IWFActivityDefinition m_Parent;

		private string m_Name;

		//分支条件间的与或关系
		private bool m_AndOperation=true;

		//分支条件
		private IList<WFFilter> m_Filter=new List<WFFilter>();

		//分支的后续活动
		private Hashtable m_FollowActivities=new Hashtable();

		/// <summary>
		/// Used by WFVoteActivityDefinition.XmlDeserialize, which then assigns Parent and lets
		/// XmlDeserialize fill in the name and other attributes.
		/// </summary>
		public WFWarder()
		{			
		}

		public WFWarder(string name)
		{
			m_Name=name;
		}

		/// <summary>
		/// 分支后续活动
		/// </summary>
		/// <param name="activity"></param>
		public void AddFollowActivitie(IWFActivityDefinition activity)
		{
			// Indexer assignment: the same name replaces the earlier entry, and a null activity
			// throws.
			m_FollowActivities[activity.Name]=activity;
		}

		/// <summary>
		/// 清空分支后续活动
		/// </summary>
		public void RemoveAllFollowActivities()
		{
			m_FollowActivities.Clear();
		}

		/// <summary>
		/// 移除分支后续活动
		/// </summary>
		/// <param name="name">活动名</param>
		public void RemoveFollowActivitie(string name)
		{
			m_FollowActivities.Remove(name);
		}

		#region IXmlSerialize 成员
		public void XmlDeserialize(XmlNode node) 
		{
			//主要属性直接序列化
			XmlSerializeActor.XmlDeserializeAttr(this,node);

			foreach(XmlNode childNode in node.ChildNodes)
			{
				if(string.Compare(childNode.Name,"FollowActivity",true)==0)
				{
					// A FollowActivity element without a Name attribute makes Attributes["Name"]
					// null, so .Value throws; names not found in the process are skipped silently,
					// so each successor must already be in the process when this runs.
					IWFActivityDefinition activity=this.Parent.Process.FindActivityByName(childNode.Attributes["Name"].Value);
					if(activity!=null)
						this.AddFollowActivitie(activity);
				}
				else if(string.Compare(childNode.Name,"Filter",true)==0)
				{
					// Filters are appended, so reading into a branch that already has filters adds
					// to them rather than replacing them.
					WFFilter filter=new WFFilter();
					filter.XmlDeserialize(childNode);

					m_Filter.Add(filter);
				}
			}
		}

		public void XmlSerialize(XmlTextWriter Writer) 
		{
			//主要属性直接序列化
			XmlSerializeActor.XmlSerializeAttr(this,Writer);

			//输出分支条件
			foreach(WFFilter filter in m_Filter)
			{
				// Each filter writes its content inside its own Filter element, in list order, and
				// XmlDeserialize reads them back in that same order.
				Writer.WriteStartElement("Filter");

				filter.XmlSerialize(Writer);

				Writer.WriteEndElement();
			}

			//输出后续活动
			foreach(IWFActivityDefinition activity in this.FollowActivities)
			{
				Writer.WriteStartElement("FollowActivity");
				// Only the name is written; reading resolves it back into a definition via the
				// parent process.
				Writer.WriteAttributeString("Name",activity.Name);
				Writer.WriteEndElement();
			}
		}
		#endregion

		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get{return m_Name;}
			set{m_Name=value;}
		}

		/// <summary>
		/// 条件之间的与或关系
		/// </summary>
		public bool AndOperation
		{
			get{return m_AndOperation;}
			set{m_AndOperation=value;}
		}

		/// <summary>
		/// 分支条件集合,只读
		/// </summary>
		public IList<WFFilter> Filter
		{
			// Returns the live list, so callers can add or remove conditions even though there is
			// no setter.
			get{return m_Filter;}
		}

		//分支后续活动集合,只读
		public IWFActivityDefinition[] FollowActivities 
		{
			get{return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),m_FollowActivities);}
		}


		/// <summary>
		/// 设置或取得宿主容器
		/// </summary>
		public IWFActivityDefinition Parent
		{
			get{return m_Parent;}
			set{m_Parent=value;}
		}
	}
}
