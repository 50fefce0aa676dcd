/*
 * Records one status entry for an activity instance. It holds the activity and process instance it
 * belongs to, its activity and running states, and its start, due and completion times. Because
 * the constructor is protected, outside code gets a track through CreateInstance. That method
 * takes the defaults from the constructor, then copies the activity's ID, display name and owning
 * process instance ID.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFStateTrack 实现了记录流程和活动的状态改变记录对象。
	/// </summary>
	[Serializable()]
	public class WFStateTrack
	{
		protected WFStateTrack()
		{
			// Defaults: a new ID, a start time of now, the Initialization activity state and the
			// Running state.
			m_ID = IDActor.GetGuid();
			m_StartDate = DateTime.Now;
			m_ActivityState = ActivityStates.Initialization;
			m_RunningState = RunningStates.Running;
		}

		/// <summary>
		/// 生成一个活动实例状态记录 对象实例
		/// </summary>
		public static WFStateTrack CreateInstance(IWFActivityInstance Activity)
		{
			WFStateTrack track = new WFStateTrack();
			track.ActivityID = Activity.ID;
			track.DisplayName = Activity.DisplayName;
			// Activity.ProcInst must be non-null, or this line throws a NullReferenceException.
			track.ProcInstID = Activity.ProcInst.ID;
			return track;
		}

		#region 变量声明
		string m_ID;
		string m_ProcInstID;
		string m_ActivityID;
		string m_DisplayName;
		ActivityStates m_ActivityState;
		RunningStates m_RunningState;
		DateTime m_StartDate;
		/// <summary>
		/// The completion and due dates hold Constants.NullDate until a caller sets them.
		/// </summary>
		DateTime m_CompleteDate = Constants.NullDate;
		DateTime m_DueDate  = Constants.NullDate;
		#endregion

		#region Accessor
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

		public string ActivityID
		{
			get
			{
				return m_ActivityID;
			}
			set
			{
				m_ActivityID = value;
			}
		}

		public string ProcInstID
		{
			get
			{
				return m_ProcInstID;
			}
			set
			{
				m_ProcInstID = value;
			}
		}

		public string DisplayName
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

		public ActivityStates ActivityState
		{
			get
			{
				return m_ActivityState;
			}
			// No transition check is made, so any ActivityStates value is accepted.
			set
			{
				m_ActivityState = value;
			}
		}

		public RunningStates RunningState
		{
			get
			{
				return m_RunningState;
			}
			set
			{
				m_RunningState = value;
			}
		}

		public DateTime StartDate
		{
			get
			{
				return m_StartDate;
			}
			set
			{
				m_StartDate = value;
			}
		}

		public DateTime DueDate
		{
			get
			{
				return m_DueDate;
			}
			set
			{
				m_DueDate = value;
			}
		}

		public DateTime CompleteDate
		{
			get
			{
				return m_CompleteDate;
			}
			set
			{
				m_CompleteDate = value;
			}
		}

		
		#endregion
	}
}
