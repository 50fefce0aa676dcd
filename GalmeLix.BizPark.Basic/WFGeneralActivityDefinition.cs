/*
 * Defines a general workflow activity linked to named precursor and follow activities, each side
 * kept in a Hashtable keyed by activity name, plus two flags that say how finished precursors
 * activate it. Callers wire the graph with the Add and Remove methods. Validate then checks that
 * both sides are filled and that the follow activities pass Loopself. XmlSerialize and
 * XmlDeserialize extend the base element with a FollowActivities child handled by
 * ActivitySerializeAssistant; this class does not write the precursor activities.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFGeneralActivityDefinition 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFGeneralActivityDefinition : WFActivityDefinition,IWFFollowable,IWFPrecurseable
	{
		/// <summary>
		/// 前驱活动
		/// </summary>
		private System.Collections.Hashtable m_PrecurseActivities		= new System.Collections.Hashtable();

		/// <summary>
		/// 后继活动
		/// </summary>
		private System.Collections.Hashtable m_FollowActivities			= new System.Collections.Hashtable();

		/// <summary>
		/// true:必须等待全部前驱活动完成才激活本活动.false:只要有一个前驱活动完成,就激活本活动
		/// </summary>
		private bool m_WaitAllPrecursor;

		/// <summary>
		/// true:当本活动激活时,取消全部未完成的前驱活动,false,只激活当前节点
		/// </summary>
		private bool m_CancelLatecomer;

		/// <summary>
		/// 构建函数
		/// </summary>
		public WFGeneralActivityDefinition() : base()
		{
			// The token marks the activity kind. A subclass constructor runs after this one and
			// may overwrite it, as the invoke activity does.
			m_Token				= "General";
			m_WaitAllPrecursor	= false;
			m_CancelLatecomer	= false;
		}
		
		/// <summary>
		/// 增加前驱活动
		/// </summary>
		/// <param name="activity"></param>
		public void AddPrecurseActivity(IWFActivityDefinition activity)
		{
			// The indexer assignment is keyed by Name, so a second activity with the same name
			// replaces the first instead of throwing; names act as identity within each side.
			this.m_PrecurseActivities[activity.Name] = activity;
		}

		/// <summary>
		/// 增加后继活动
		/// </summary>
		/// <param name="activity"></param>
		public void AddFollowActivity(IWFActivityDefinition activity)
		{
			this.m_FollowActivities[activity.Name] = activity;
		}

		/// <summary>
		/// 删除全部前驱活动
		/// </summary>
		public void RemoveAllPrecurseActivities()
		{
			this.m_PrecurseActivities.Clear();
		}

		/// <summary>
		/// 删除全部后继活动
		/// </summary>
		public void RemoveAllFollowActivities()
		{
			this.m_FollowActivities.Clear();
		}

		/// <summary>
		/// 根据活动名称删除前驱活动
		/// </summary>
		/// <param name="name"></param>
		public void RemovePrecurseActivity(string name)
		{
			// Hashtable.Remove does nothing when the name is not present.
			this.m_PrecurseActivities.Remove(name);
		}

		/// <summary>
		/// 根据名字删除后继活动
		/// </summary>
		/// <param name="name"></param>
		public void RemoveFollowActivity(string name)
		{
			this.m_FollowActivities.Remove(name);
		}

		/// <summary>
		/// 验证活动是否合法
		/// </summary>
		public override void Validate()
		{
			// The base checks run first, then the three checks below throw in order. An activity
			// missing both precursors and followers reports only the missing precursors.
			base.Validate ();
			if(this.m_PrecurseActivities.Count==0) throw new Exception("请设定前趋活动或者删除流程。");
			if(this.m_FollowActivities.Count==0) throw new Exception("请设定后继活动。");
			if(this.Loopself(this.FollowActivities)==true) throw new Exception("目前系统暂不支持闭环流程。");
		}

		/// <summary>
		/// 反序列化函数
		/// </summary>
		/// <param name="node"></param>
		public override void XmlDeserialize(XmlNode node)
		{
			base.XmlDeserialize(node);
			foreach(XmlNode p in node.ChildNodes)
			{
				// The element name is matched case-insensitively, and all other children are
				// ignored here.
				if(string.Compare(p.Name,"FollowActivities",true)==0)
				{
					//复写本函数时，在本句必须明确的传递IWFProcessDefinition参数，而不能是本id的过程this，必须是其父类的过程。
					ActivitySerializeAssistant.FollowActivitiesDeserialize(p,base.Process,this);
				}
			}
		}

		/// <summary>
		/// 序列化函数
		/// </summary>
		/// <param name="Writer"></param>
		public override void XmlSerialize(XmlTextWriter Writer)
		{
			// Base content is written first, and the FollowActivities element is written even when
			// there are no follow activities.
			base.XmlSerialize(Writer);
			Writer.WriteStartElement("FollowActivities");
			ActivitySerializeAssistant.FollowActivitiesSerialize(Writer,this);
			Writer.WriteEndElement();
		}
   
		#region 属性读取
		/// <summary>
		/// 获取前驱活动
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition[] PrecurseActivities
		{
			get
			{
				// Built from the Hashtable values through ConvertActor. To change the set, use the
				// Add and Remove methods.
				return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),this.m_PrecurseActivities);
			}
		}

		/// <summary>
		/// 获取后继活动
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition[] FollowActivities
		{
			get
			{
				return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),this.m_FollowActivities);
			}
		}

		/// <summary>
		/// 获取或设置是否等待全部前驱活动完成后才开始活动
		/// </summary>
		[DisplayName("等待前驱活动")]
		[Category("高级")]
		[Description("当全部前驱活动完成后,才激活本活动,则为true;反之为false")]		
		[Browsable(true)]
		public bool WaitAllPrecursor
		{
			// Defaults to false in the constructor, so one finished precursor is enough to
			// activate this activity.
			get
			{
				return this.m_WaitAllPrecursor;
			}
			set
			{
				this.m_WaitAllPrecursor = value;
			}
		}

		/// <summary>
		/// 获取或设置是否取消其他未完成的前驱活动
		/// </summary>
		[DisplayName("取消未完成的前驱活动")]
		[Description("true:当本活动激活时,取消全部未完成的前驱活动,false,只激活当前节点.本属性只在等待前驱活动为false时有效")]
		[Browsable(true)]
		[Category("高级")]
		public bool CancelLatecomer
		{
			// Stored independently of WaitAllPrecursor. The Description's rule that it only
			// applies when WaitAllPrecursor is false is not checked here.
			get
			{
				return this.m_CancelLatecomer;
			}
			set
			{
				this.m_CancelLatecomer = value;
			}
		}
		#endregion

	}
}
