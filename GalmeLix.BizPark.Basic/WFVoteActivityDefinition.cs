/*
 * Defines a voting activity with branches. Predecessors and WFWarder branches are kept in
 * Hashtables keyed by name, so adding a second item with the same name replaces the first.
 * Successors are not stored directly: FollowActivities gathers them from every branch. Reading XML
 * recreates each branch with Parent set to this activity, then registers this activity as a
 * predecessor of every successor, which requires each successor to implement IWFPrecurseable.
 * Validate requires at least one predecessor and one branch, and no loop through the successors.
 */
using System;
using System.Collections;
using System.Xml;
using System.ComponentModel;


namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 有分支投票活动
	/// </summary>
	[Serializable]
	public class WFVoteActivityDefinition:WFActivityDefinition,IWFPrecurseable,IWFVote
	{
		//前驱活动是否全部完成本活动才被激活
		private bool m_WaitAllPrecursor;

		private bool m_CancelLatecomer;

		/// <summary>
		/// Keyed by the activity's Name at the time it was added, so renaming an activity
		/// afterwards leaves it stored under the old key.
		/// </summary>
		private Hashtable m_PrecurseActivities=new Hashtable();
		/// <summary>
		/// Keyed by WFWarder.Name; FindWarder and RemoveWarder look branches up by this same key.
		/// </summary>
		private Hashtable m_Warders=new Hashtable();

		/// <summary>
		/// m_Token comes from the base class; here it is fixed to "Vote", and the flags start as
		/// wait-for-all true and cancel-latecomer false.
		/// </summary>
		public WFVoteActivityDefinition():base()
		{
			m_Token="Vote";
			m_WaitAllPrecursor=true;
			m_CancelLatecomer=false;
		}

		#region IWFPrecurseable 成员

		public void AddPrecurseActivity(IWFActivityDefinition activity)
		{
			// Indexer assignment rather than Add, so a duplicate name overwrites instead of
			// throwing; a null activity throws on activity.Name.
			m_PrecurseActivities[activity.Name]=activity;
		}

		public void RemoveAllPrecurseActivities()
		{
			m_PrecurseActivities.Clear();
		}

		public void RemovePrecurseActivity(string name)
		{
			// Hashtable.Remove does nothing when the name is absent.
			m_PrecurseActivities.Remove(name);
		}

		#endregion

		#region IWFVote 成员

		public void AddWarder(WFWarder Warder)
		{
			m_Warders[Warder.Name]=Warder;
		}

		public WFWarder FindWarder(string name)
		{
			// Yields null when no branch has that name, because the Hashtable indexer returns null
			// and 'as' keeps it.
			return m_Warders[name] as WFWarder;
		}

		public void RemoveAllWarders()
		{
			m_Warders.Clear();
		}

		public void RemoveWarder(string name)
		{
			m_Warders.Remove(name);
		}

		#endregion

		#region IWFXmlSerialize 成员

		public override void XmlDeserialize(XmlNode node)
		{
			// Base data is read first; only child elements named Warders, compared
			// case-insensitively, are handled here.
			base.XmlDeserialize(node);

			//重载以读写分支信息
			foreach(XmlNode subnode in node.ChildNodes)
			{
				//有分支时才读取
				if(string.Compare(subnode.Name,"Warders",true)==0)
				{
					WFWarder warder=null;

					foreach(XmlNode warderNode in subnode.ChildNodes)
					{
						warder=new WFWarder();
						// Parent must be set before XmlDeserialize, because the branch resolves
						// each FollowActivity through Parent.Process.FindActivityByName; this
						// activity's Process must therefore be set too.
						warder.Parent=this;
						warder.XmlDeserialize(warderNode);

						// Added by name, so two Warder nodes with the same Name leave only the
						// later one.
						AddWarder(warder);
					}
				}
			}

			//在此重新连接前驱活动,以处理活动的定义在过程的前面的情形
			foreach(IWFActivityDefinition follow in FollowActivities)
			{
				((IWFPrecurseable)follow).AddPrecurseActivity(this);
			}
		}

		public override void XmlSerialize(XmlTextWriter Writer)
		{
			// Mirrors XmlDeserialize: one Warders element holding one Warder child per branch, and
			// it is written even when there are no branches.
			base.XmlSerialize(Writer);

			//开始步骤
			Writer.WriteStartElement("Warders");

			foreach(WFWarder warder in Warders)
			{
				Writer.WriteStartElement("Warder");

				warder.XmlSerialize(Writer);

				Writer.WriteEndElement();
			}

			//结束步骤
			Writer.WriteEndElement();
		}

		#endregion

		#region IWFActivityDefinition 成员

		public override void Validate()
		{
			// The base checks run first, so their failure is reported before these; the first
			// failing rule throws.
			base.Validate();

			//检查是否包括前驱活动
			if(m_PrecurseActivities.Count==0)
				throw new Exception("WFVote.NonePrecurser");

			//检查是否包括分支
			if(m_Warders.Count==0)
				throw new Exception("WFVote.NoneWarder");

			//检查是否构成环路
			if(Loopself(FollowActivities))
				throw new Exception("WFActivity.Loopself");
		}

		#endregion

		#region IWFPrecurseable Members

		[Browsable(false)]
		public IWFActivityDefinition[] PrecurseActivities
		{
			get{return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),m_PrecurseActivities);}
		}

		#endregion

		#region IWFVote Members

		[Browsable(false)]
		public WFWarder[] Warders
		{
			get{return (WFWarder[])ConvertActor.ToArray(typeof(WFWarder),m_Warders);}
		}

		#endregion

		//所有后续活动的集合,包含分支中的后续活动
		[Browsable(false)]
		public IWFActivityDefinition[] FollowActivities 
		{
			// Rebuilt on every read. For example, branches A to {X, Y} and B to {Y, Z} give X, Y
			// and Z, with Y kept once because the table is keyed by name.
			get
			{
				//使用hashtable,可自动处理重复的活动
				Hashtable follows=new Hashtable();

				//构造集合,忽略重复的活动
				foreach(WFWarder warder in Warders)
					foreach(IWFActivityDefinition follow in warder.FollowActivities)
						follows[follow.Name]=follow;

				return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),follows);
			}
		}

		#region 活动属性

		/// <summary>
		/// Browsable(true) and the Category and DisplayName attributes expose these flags in a
		/// property grid, while the collection properties are hidden with Browsable(false).
		/// </summary>
		[Category("高级"),Description("当全部前驱活动完成后,才激活本活动,则为true;反之为false"),Browsable(true),DisplayName("等待前驱活动")]
		public bool WaitAllPrecursor 
		{
			get
			{
				return m_WaitAllPrecursor;
			}
			set
			{
				m_WaitAllPrecursor = value;
			}
		}

		[Category("高级"),Description("true:当本活动激活时,取消全部未完成的前驱活动,false,只激活当前节点.本属性只在等待前驱活动为false时有效"),Browsable(true),DisplayName("取消未完成的前驱活动")]
		public bool CancelLatecomer 
		{
			get
			{
				return m_CancelLatecomer;
			}
			set
			{
				m_CancelLatecomer = value;
			}
		}

		#endregion

	}
}
