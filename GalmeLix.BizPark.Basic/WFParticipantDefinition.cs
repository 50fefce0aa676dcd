/*
 * Holds a list of participant items and a Share flag that defaults to true. It reads and writes
 * them as a ParticipantDefinition element, whose attributes come from this object and whose
 * children are one Participantdef element per item.
 */
using System;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFParticipantDefinition 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFParticipantDefinition : IXmlSerializable
	{
		private bool m_Share	= true;
		private IList<WFParticipantdefItem> m_List	= new List<WFParticipantdefItem>();

		//
		//构造函数
		//
		public WFParticipantDefinition()
		{
		}

		public void XmlDeserialize(System.Xml.XmlNode node)
		{
			// A node with any other name, compared case-insensitively, is silently ignored. Items
			// are appended, so reading into a non-empty definition keeps the old items.
			if(string.Compare(node.Name,"ParticipantDefinition",true)!=0) return;

			XmlSerializeActor.XmlDeserializeAttr(this,node);
			WFParticipantdefItem item;
			foreach(System.Xml.XmlNode p in node.ChildNodes)
			{
				// Every child node becomes an item, whatever its name.
				item	= new WFParticipantdefItem();
				XmlSerializeActor.XmlDeserializeAttr(item,p);
				this.m_List.Add(item);
			}
		}


		public void XmlSerialize(System.Xml.XmlTextWriter Writer)
		{
			Writer.WriteStartElement("ParticipantDefinition");
			XmlSerializeActor.XmlSerializeAttr(this,Writer);
			foreach(WFParticipantdefItem item in this.m_List)
			{
				Writer.WriteStartElement("Participantdef");
				XmlSerializeActor.XmlSerializeAttr(item,Writer);
				Writer.WriteEndElement();
			}
			Writer.WriteEndElement();
		}
		/// <summary>
		/// 获取显示名
		/// </summary>
		public string DisplayName
		{
			get
			{

				string result	= string.Empty;
				foreach(WFParticipantdefItem item in this.m_List)
				{
					result	= result + item.DisplayName +",";
				}
				// Trim removes the trailing separator: items A and B give "A,B," and then "A,B".
				// An empty list gives an empty string.
				return result.Trim(',');
			}
		}

		/// <summary>
		/// 获取或设置是否可以共享操作者
		/// </summary>
		public bool Share
		{
			get
			{
				return this.m_Share;
			}
			set
			{
				this.m_Share	= value;
			}
		}


		/// <summary>
		/// 获取参与者
		/// </summary>
		public IList<WFParticipantdefItem> Participants
		{
			get
			{
				// Returns the live list, so items a caller adds show up in DisplayName and
				// XmlSerialize.
				return this.m_List;
			}
		}

		/// <summary>
		/// 添加操作者
		/// </summary>
		/// <param name="displayname"></param>
		/// <param name="parameter"></param>
		/// <param name="attribute"></param>
		public void AddParticipant(string displayname,string parameter,string attribute)
		{
			this.m_List.Add(new WFParticipantdefItem(displayname,parameter,attribute));
		}
	}
}
