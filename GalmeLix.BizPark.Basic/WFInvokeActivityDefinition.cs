/*
 * Extends the general activity with an expected completion time and a set of timeout activities to
 * run when that time passes without completion. Like the precursor and follow sets, the timeout
 * set is a Hashtable keyed by name. Serialization adds two elements after the base content:
 * DurationTime, which is always written, and TimeoutActivities, which is written only when the set
 * is not empty.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFInvokeActivityDefinition 的摘要说明。
	/// </summary>
	[Serializable()]
	public class WFInvokeActivityDefinition : WFGeneralActivityDefinition, IWFTimeoutable
	{
		/// <summary>
		/// 存放在预计完成时间内,还未完成后应执行的动作
		/// </summary>
		private System.Collections.Hashtable m_TimeoutActivities	= new System.Collections.Hashtable();

		/// <summary>
		/// 预计完成时间
		/// </summary>
		private WFTimeDuration m_DurationTime	= new WFTimeDuration();

		/// <summary>
		/// 构建函数
		/// </summary>	
		public WFInvokeActivityDefinition() : base()
		{
			// Runs after the base constructor, so it overrides the General token, while the base
			// flags keep their false defaults.
			m_Token	= "GeneralInvoke";
		}

		/// <summary>
		///增加超时活动
		/// </summary>
		/// <param name="activity"></param>
		public void AddTimeoutActivity(IWFActivityDefinition activity)
		{
			// A repeated name replaces the earlier timeout activity.
			this.m_TimeoutActivities[activity.Name] = activity;
		}

		/// <summary>
		/// 删除全部超时活动
		/// </summary>
		public void RemoveAllTimeoutActivities()
		{
			this.m_TimeoutActivities.Clear();
		}

		/// <summary>
		/// 根据活动名称,删除超时活动
		/// </summary>
		/// <paramname="name"></param>
		public void RemoveTimeoutActivity(string name)
		{
			this.m_TimeoutActivities.Remove(name);
		}

		/// <summary>
		/// 反序列化函数
		/// </summary>
		/// <paramname="node"></param>
		public override void XmlDeserialize(System.Xml.XmlNode node)
		{
			base.XmlDeserialize(node);
			foreach(XmlNode p in node.ChildNodes)
			{
				// Unlike the base class, these element names are matched case-sensitively.
				if(string.Compare(p.Name,"DurationTime")==0)
				{
					// A fresh duration replaces the constructor default only when the element is
					// present. Without the element, the existing value is kept.
					this.m_DurationTime			= new WFTimeDuration();
					this.m_DurationTime.XmlDeserialize(p);
				}
				else if(string.Compare(p.Name,"TimeoutActivities")==0)
				{
					//复写本函数时，在本句必须明确的传递IWFProcessDefinition参数，而不能是本id的过程this，必须是其父类的过程。
					ActivitySerializeAssistant.TimeoutActivitiesDeserialize(p,base.Process,this);
				}
			}
		}

		/// <summary>
		/// 序列化函数
		/// </summary>
		/// <paramname="Writer"></param>
		public override void XmlSerialize(XmlTextWriter Writer)
		{
			base.XmlSerialize(Writer);
			Writer.WriteStartElement("DurationTime");
			m_DurationTime.XmlSerialize(Writer);
			Writer.WriteEndElement();
			// An empty timeout set writes no element. On reading, a missing element leaves the
			// current timeout activities as they are.
			if(this.m_TimeoutActivities.Count>0)
			{
				Writer.WriteStartElement("TimeoutActivities");
				ActivitySerializeAssistant.TimeoutActivitiesSerialize(Writer,this);
				Writer.WriteEndElement();
			}
		}
		
		#region 属性读取
		/// <summary>
		/// 预计完成时间
		/// </summary>
		[Browsable(true)]
		[DescriptionAttribute("设置预计完成时间")]
		[DisplayName("预计完成时间")]
		[Category("基本")]
		public WFTimeDuration DurationTime
		{
			get
			{
				return this.m_DurationTime;
			}
			set
			{
				this.m_DurationTime	= value;
			}
		}

		/// <summary>
		/// 获取超时活动
		/// </summary>
		[Browsable(false)]
		public IWFActivityDefinition[] TimeoutActivities
		{
			get
			{
				return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition),this.m_TimeoutActivities); //获取超时步骤
			}
		}
		#endregion


	}
}
