/*
 * Defines the start activity of a process definition. Its follow-on activities are kept in a
 * Hashtable keyed by activity name. Validate requires at least one follower. XmlSerialize writes
 * the followers inside a FollowActivities element. XmlDeserialize passes each child element with
 * that name, matched case-insensitively, to ActivitySerializeAssistant together with this object
 * and its Process.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;


namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFStartActivity 实现启动环节。
	/// </summary>
	[Serializable()]
	public class WFStartActivityDefinition : WFActivityDefinition , IWFFollowable
	{
		#region 变量声明
		Hashtable m_FollowActivities = new Hashtable();
		#endregion
	
		public WFStartActivityDefinition()
		{
			// The token is fixed at construction.
			m_Token = "StartActivity";
		}

		#region '重写虚方法'
		public override void Validate()
		{
			base.Validate();

            // A start activity with no follower fails validation with an exception, after the base
            // checks have passed.
            if (m_FollowActivities.Count == 0)
            {
                throw new Exception("请定义本环节的后续环节");
            }
		}

		public override void XmlDeserialize(XmlNode node)
		{
			base.XmlDeserialize( node );
			foreach(XmlNode snode in node.ChildNodes)
			{
				if(String.Compare(snode.Name, "FollowActivities", true) == 0)
				{
					ActivitySerializeAssistant.FollowActivitiesDeserialize(snode, this.Process, this);
				}
			}			
		}

		public override void XmlSerialize(XmlTextWriter Writer)
		{
			base.XmlSerialize(Writer);
			Writer.WriteStartElement("FollowActivities");
			ActivitySerializeAssistant.FollowActivitiesSerialize(Writer, this);
			Writer.WriteEndElement();	
		}
		#endregion

		#region Accessor

		[Browsable(false)]
		public IWFActivityDefinition[] FollowActivities
		{
			get
			{
				// The array follows Hashtable enumeration order, which is unspecified and not the
				// order of insertion.
				return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition), this.m_FollowActivities);
			}
		}
		#endregion

		#region IWFFollowable 成员

		public void AddFollowActivity(IWFActivityDefinition activity)
		{
			// Assigning by name means a second activity with the same name replaces the first. A
			// null name throws ArgumentNullException.
			m_FollowActivities[activity.Name] = activity;
		}

		public void RemoveAllFollowActivities()
		{
			this.m_FollowActivities.Clear();
		}

		public void RemoveFollowActivity(string name)
		{
			// Removing a name that is not present does nothing.
			this.m_FollowActivities.Remove(name);
		}

		#endregion
	}
}
