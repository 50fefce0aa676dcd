/*
 * Drives one activity instance of a running process through its lifecycle. Each stage checks the
 * state the previous stage left and then calls the next: DoActivity creates and stores the state
 * track, ChangeActivityState moves the track from Open to Assigned, AcceptTask moves it to
 * Accepted and creates tasks and assignees, and FinishActivity completes it and builds events for
 * the follow-on activities. Because each stage tests the track's state before acting, an event
 * whose track already exists resumes at whatever stage its stored state reaches. The mutex
 * obtained in Execute is kept in the mutex field so FinishActivity can update it. Related database
 * writes share one session transaction, and follow-up events are sent only after the commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// WFPerformActivity类。
	/// </summary>
	internal sealed class WFPerformActivityHandler : EventHandlerBase, IWFHandler
	{
		public WFPerformActivityHandler()
		{
		}
		#region IWFHandler 成员

		/// <summary>
		/// Runs the activity only while the mutex reports Running; on Paused the event is failed
		/// with a message naming the process state, and any other state leaves the event untouched.
		/// On any exception the message is stored in the process attributes and on the event, the
		/// activity's exception actions run, HandleEvent cancels the activity, and the original
		/// exception is rethrown.
		/// </summary>
		public void Execute(WFEvent aflowEvent)
		{
			this.mutex = GetMutex(aflowEvent);
			if(mutex.GetState() == RunningStates.Running)
			{
				try
				{
					this.DoActivity(aflowEvent);
				}
				catch(Exception exc)
				{
					aflowEvent.ProcInst.Attributes.SetValue(DefinitionStringsDefine.sEX_ERR_MSG,exc.Message);		
					aflowEvent.Error = exc.Message;
					ExecuteActions(aflowEvent,aflowEvent.Activity.ActivityDefinition.ExceptionActions);
					HandleEvent(aflowEvent);
					throw;
				}
			}
			else if(mutex.GetState() == RunningStates.Paused)
			{
				FailEvent(aflowEvent,String.Format(ServicesStrings.DelayForProcessPaused,aflowEvent.ProcInst.ProcessState));
			}
		}
		#endregion

		/// <summary>
		/// A null StateTrack means the event is handled for the first time: the precursor rules are
		/// applied, a new state track is created with its due date, and the activity's session
		/// counter is raised. A non-null track skips all of this and only resumes the later stages.
		/// </summary>
		private void DoActivity(WFEvent evt)
		{
			//切换状态
		
			if(evt.StateTrack == null)
			{
				evt.State = EventStates.Finished;
				ISession session = null;
				IList insts;
				// Filled with every activity instance of the process, keyed by instance name; when
				// names repeat, the instance loaded later replaces the earlier one. The precursor
				// walks remove entries as they visit them.
				IDictionary precActis = new Hashtable();
				try
				{
					session = DBSessionFactory.GetGlobalFactory().CreateSession();
					//判断串行从活动任务是否启动
					if(evt.Activity.ActivityDefinition is IWFPrecurseable)
					{
						IWFActivityInstance ins;
						IWFPrecurseable precurseDef = evt.Activity.ActivityDefinition as IWFPrecurseable;
						// WaitAllPrecursor delays this activity while any precursor in the chain
						// is still running; otherwise CancelLatecomer cancels the running
						// precursors so this activity can proceed.
						if(precurseDef.WaitAllPrecursor)
						{
							Expression exp = new Expression(typeof(WFActivityInstance));
							exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
							session.Open();
							insts = session.Load(typeof(WFActivityInstance),exp, true);
							for(int i = 0 ;i < insts.Count; i++)
							{
								ins = insts[i] as WFActivityInstance;
								precActis[ins.Name] = ins;
							}
							if(CheckPrecursorActivity(evt,precActis,evt.Activity,evt.Activity.ID))
							{
								// Returning here stores no state track and skips the later stages;
								// the finally block still reclaims the session.
								this.FailEvent(evt,ServicesStrings.DelayForPrecursor);
								return;
							}
						}
						else
						{
							if(precurseDef.CancelLatecomer)
							{
								Expression exp = new Expression(typeof(WFActivityInstance));
								exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
								session.Open();
								insts = session.Load(typeof(WFActivityInstance),exp, true);
								for(int i = 0 ;i < insts.Count; i++)
								{
									ins = insts[i] as WFActivityInstance;
									precActis[ins.Name] = ins;
								}
								CancelPrecursorActivity(evt,precActis,evt.Activity,evt.Activity.ID);
							}
						}
					}
					#region 记录状态
					WFStateTrack track = WFStateTrack.CreateInstance(evt.Activity);
					if(evt.Activity.ActivityDefinition is IWFTimeoutable)
					{
						IWFTimeoutable timeoutDef = evt.Activity.ActivityDefinition as IWFTimeoutable;
						// The duration may be an expression; it is resolved against the event, and
						// a null result becomes "0". The result goes into a copy, so the shared
						// definition keeps its expression for the next instance.
						object time = evt.Application.ParsePropertyValue(evt,timeoutDef.DurationTime.Length);
						WFTimeDuration duration = new WFTimeDuration("0",timeoutDef.DurationTime.Unit,timeoutDef.DurationTime.OfficeTime);
						if(time != null)
							duration.Length = time.ToString();
						else
							duration.Length = "0";
						// Office-time durations are computed with the process definition's
						// OfficeTime setting; other durations call GetExpectedTime without it.
						if(duration.OfficeTime)
							track.DueDate = duration.GetExpectedTime(evt.ProcInst.ProcessDefinition.OfficeTime);
						else
							track.DueDate = duration.GetExpectedTime();
					}
					// Session counts how often the activity has been started.
					// CheckPrecursorActivity compares it with CompleteSession to tell whether the
					// activity is still running; for example, Session 2 against CompleteSession 1
					// means one run is still open.
					evt.Activity.Session +=1;
					evt.Activity.ActivityState = ActivityStates.Accepted;
					evt.StateTrack = track;
					// The event, the activity and the new track are written in one transaction, so
					// a failure rolls all three back before the exception reaches Execute.
					session.BeginTran();
					try
					{
						session.Update(evt);
						session.Update(evt.Activity);
						session.Insert(track);
						session.CommitTran();
					}
					catch
					{
						session.RollbackTran();
						throw;
					}
					#endregion
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
			}
			// Runs for both new and resumed events; the track state decides which stages still
			// apply.
			this.ChangeActivityState(evt);
		}

		/// <summary>
		/// 改变活动状态执行
		/// </summary>
		/// <param name="evt"></param>
		private void ChangeActivityState(WFEvent evt)
		{
			// Only an Open track advances here: it becomes Assigned, the load actions run, and the
			// track is saved outside any transaction before AcceptTask continues.
			if(evt.StateTrack.ActivityState == ActivityStates.Open)
			{
				evt.StateTrack.ActivityState = ActivityStates.Assigned;
				//执行动作
				ExecuteActions(evt,evt.Activity.ActivityDefinition.LoadActions);
				ISession session = null;
				try
				{
					session = DBSessionFactory.GetGlobalFactory().CreateSession();
					session.Open();
					session.Update(evt.StateTrack);
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
			}
			this.AcceptTask(evt);
		}

		/// <summary>
		/// 接受任务
		/// </summary>
		/// <param name="evt"></param>
		private void AcceptTask(WFEvent evt)
		{
			bool bAutoComplate = false;
			WFTask task = null; 
			ISession session = null;
			// Only an Assigned track is accepted and gets tasks. The completion choice after this
			// block runs whether or not this block ran.
			if(evt.StateTrack.ActivityState == ActivityStates.Assigned)
			{
				evt.StateTrack.ActivityState = ActivityStates.Accepted;
				IWFActivityDefinition def = evt.Activity.ActivityDefinition;
				try
				{
					if(def is IWFTaskable)
					{
						evt.State = EventStates.Accepted;
						evt.RunningState = RunningStates.Pending;
						evt.CompleteDate = System.DateTime.Now;
						#region 设置参与者
						IParticipantHandler handler = new ParticipantHandler(evt);
						IList<WFParticipants> participates = handler.GetParticipants((def as IWFTaskable).Participant);
						// With no resolved participants, a placeholder group holding one user with
						// empty name, user ID and department is added, so a task is still created.
						// AutoComplateWithoutParticipant marks that task for cancellation below.
						if(participates.Count==0)
						{
							Logger.Write("活动" + evt.Activity.ID);
							if((def as IWFTaskable).AutoComplateWithoutParticipant)
								bAutoComplate = true;
							WFParticipant bzParticipant = new WFParticipant();
							bzParticipant.Name = string.Empty;
							bzParticipant.Userid = string.Empty;
							bzParticipant.Departmentid = string.Empty;
							WFParticipants parts = new WFParticipants();
							parts.DisplayName ="无参与者";
							parts.AddUser(bzParticipant);
							participates.Add(parts);
						}
						string taskText = GetTaskDescription(evt,(def as IWFTaskable).Task);
						session = DBSessionFactory.GetGlobalFactory().CreateSession();
						try
						{
							session.BeginTran();
							session.Update(evt);
							session.Update(evt.StateTrack);
							// Parallel creates one task per participant group, each with assigner
							// rows for its users. Otherwise a single task goes to the group at the
							// task's Index.
							if((def as IWFTaskable).Parallel)
							{
								foreach(WFParticipants prts in participates)
								{
									task = WFTask.CreateInstance(evt.StateTrack);
									task.Task = taskText;
									task.Priority = (def as IWFTaskable).Priority;
									// Display names of 2000 characters or more are cut to their
									// first 1800, and shorter names are stored whole; for example,
									// 2100 characters become 1800, while 1999 stay 1999.
									task.Participant =prts.DisplayName.Length>=2000 ? prts.DisplayName.Substring(0,1800) : prts.DisplayName;
									session.Insert(task);
									foreach(WFParticipant prt in prts.Users)
									{
										WFTaskAssigner asigner = new WFTaskAssigner();
										asigner.Task = task;
										asigner.Userid = prt.Userid;
										asigner.UserName = prt.Name;
										asigner.Departmentid = prt.Departmentid;
										session.Insert(asigner);
									}
								}
							}
							else
							{
								task = WFTask.CreateInstance(evt.StateTrack);
								task.Task = taskText;
								task.Priority = (def as IWFTaskable).Priority;
								// The group is chosen by the index the new task takes from the
								// state track.
								WFParticipants participant = participates[task.Index];
								task.Participant = participant.DisplayName;
								session.Insert(task);
								foreach(WFParticipant prt in participant.Users)
								{
									WFTaskAssigner asigner = new WFTaskAssigner();
									asigner.Task = task;
									asigner.Userid = prt.Userid;
									asigner.UserName = prt.Name;
									asigner.Departmentid = prt.Departmentid;
									session.Insert(asigner);
								}
							}
							session.CommitTran();
						}
						catch
						{
							session.RollbackTran();
							throw;
						}
						finally
						{
							DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
						}
						#endregion
					}
					else
					{
						// Activities without tasks only persist the accepted track.
						if(session==null)
							session = DBSessionFactory.GetGlobalFactory().CreateSession();
						session.Open();
						session.Update(evt.StateTrack);
						DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
					}

					if(def is IWFTimeoutable)
					{
						// A timeout event is raised only when the definition has timeout
						// activities or timeout actions. It shares this event's activity, process,
						// track and attributes, and it is stored before it is sent.
						if((def as IWFTimeoutable).TimeoutActivities.Length > 0 
							||def.TimeoutActions.Count>0)
						{
							WFEvent tevt = new WFEvent();
							tevt.Application = evt.Application;
							tevt.Activity = evt.Activity;
							tevt.ProcInst = evt.ProcInst;
							tevt.StateTrack = evt.StateTrack;
							tevt.State = EventStates.Arrived;
							tevt.Type = EventTypes.Timeout;
							tevt.Attributes = evt.Attributes;
							if(session==null)
								session = DBSessionFactory.GetGlobalFactory().CreateSession();
							session.Open();
							session.Insert(tevt);
							DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
							((IWFEngineApp)evt.Application).SendEvent(tevt);
						}
					}
					this.ExecuteActions(evt,evt.Activity.ActivityDefinition.PerformActions);
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
			}
			// Activities without tasks complete at once. For taskable ones, the placeholder task
			// is cancelled when auto-completion without participants applies. Otherwise the
			// application is asked to complete the activity while CompleteSession is below
			// AutoComplateTimes; for example, 0 below 1 completes at the first pass, while a limit
			// of 0 never does.
			if(!(evt.Activity.ActivityDefinition is IWFTaskable))
			{
				//未设置任务处理人，直接结束活动执行。
				this.FinishActivity(evt);
			}
			else if(bAutoComplate)
			{
				evt.Application.CancelTask(task.ID, true);
			}
			else if(evt.Activity.CompleteSession < (evt.Activity.ActivityDefinition as IWFTaskable).AutoComplateTimes)
			{
				evt.Application.CompleteActivity(evt.Activity.ID);
			}
		}

		/// <summary>
		/// 完成活动
		/// </summary>
		/// <param name="evt"></param>
		private void FinishActivity(WFEvent evt)
		{
			// Only an Accepted track is completed. The track and the event are both set to Pending
			// with the current time, and the exit actions run before the follow-up events are
			// built.
			if(evt.StateTrack.ActivityState == ActivityStates.Accepted)
			{
				evt.StateTrack.ActivityState = ActivityStates.Completed;
				evt.StateTrack.RunningState = RunningStates.Pending;
				evt.StateTrack.CompleteDate = System.DateTime.Now;
				
				evt.State = EventStates.Accepted;
				evt.RunningState = RunningStates.Pending;
				evt.CompleteDate = System.DateTime.Now;
				this.ExecuteActions(evt,evt.Activity.ActivityDefinition.ExitActions);
				ISession session = null;
				IList insts;
				IList wfevents = new ArrayList();
				session = DBSessionFactory.GetGlobalFactory().CreateSession();
				try
				{
					if(evt.Activity.ActivityDefinition is IWFFollowable)
					{
						IWFActivityDefinition[] actDefs = (evt.Activity.ActivityDefinition as IWFFollowable).FollowActivities;
						session.Open();
						foreach(IWFActivityDefinition actDef in actDefs)
						{
							// When an activity has several followers, the end activity is skipped,
							// so the process end is reached only through an activity whose sole
							// follower is the end activity.
							if(actDefs.Length > 1 
								&& actDef is WFEndActivityDefinition)
								continue;
							Expression exp = new Expression(typeof(WFActivityInstance));
							exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
							exp.SimpleExpression(ExpressionType.Eq,"NAME",actDef.Name);
							insts = session.Load(typeof(WFActivityInstance),exp,false);
							// Followers without a stored instance in this process get no event.
							if(insts.Count!=0)
							{
								IWFActivityInstance inst = insts[0] as WFActivityInstance;
								WFEvent wf = new WFEvent();
								wf.Application = evt.Application;
								wf.Activity = inst;
								wf.ProcInst = evt.ProcInst;
								wf.State = EventStates.Arrived;
								wf.Type = EventTypes.Processing;
								wf.Attributes = evt.Attributes;
								wfevents.Add(wf);
							}
						}
					}
					else if(evt.Activity.ActivityDefinition is WFEndActivityDefinition)
					{
						WFEvent wf = new WFEvent();
						wf.Application = evt.Application;
						wf.ProcInst = evt.ProcInst;
						wf.State = EventStates.Arrived;
						wf.Type = EventTypes.ProcessCompleted;
						wf.Attributes = evt.Attributes;
						wfevents.Add(wf);
					}
					else if(evt.Activity.ActivityDefinition is IWFVote)
					{
						WFWarder oldwarder = null;
						IList objList = new System.Collections.ArrayList();
						WFOperator oper = new WFOperator();
						// Warders without filters act as the default, and if several exist, the
						// last one in order wins. Filtered warders whose filters hold are
						// collected and all of them are followed; the default is used only when
						// none match, and with no default no event is built.
						foreach(WFWarder warder in (evt.Activity.ActivityDefinition as IWFVote).Warders)
						{
							if(warder.Filter.Count==0)
							{
								oldwarder = warder;
							}
							else
							{
								bool bResult = false;
								// With AndOperation every filter must hold and the loop stops at
								// the first failure; otherwise one passing filter suffices and the
								// loop stops there. For example, filters that pass then fail give
								// false under And and true under Or; filters that fail then pass
								// also give false under And and true under Or.
								foreach(WFFilter filter in warder.Filter)
								{
									object value = evt.Application.ParsePropertyValue(evt,filter.Property);
									// Both operands are resolved against the event and compared as
									// strings, and a null result becomes the empty string.
									string operandstr = value==null ? string.Empty : value.ToString();
									value = evt.Application.ParsePropertyValue(evt,filter.Value);
									string operandstr2 = value==null ? string.Empty : value.ToString();
									
									if(!oper.PerformMethod(filter.PropertyType,filter.Operator,
										operandstr,operandstr2))
									{
										bResult = false;
										if(warder.AndOperation)
											break;
										continue;
									}
									bResult = true;
									if(!warder.AndOperation)
										break;
								}
								if(bResult)
									objList.Add(warder);
							}
						}
						if(objList.Count == 0)
						{
							if(oldwarder!=null)
							{
								session.Open();
								foreach(IWFActivityDefinition actDef in oldwarder.FollowActivities)
								{
									Expression exp = new Expression(typeof(WFActivityInstance));
									exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
									exp.SimpleExpression(ExpressionType.Eq,"NAME",actDef.Name);
									insts = session.Load(typeof(WFActivityInstance),exp,false);
									if(insts.Count!=0)
									{
										IWFActivityInstance inst = insts[0] as WFActivityInstance;
										WFEvent wf = new WFEvent();
										wf.Application = evt.Application;
										wf.Activity = inst;
										wf.ProcInst = evt.ProcInst;
										wf.State = EventStates.Arrived;
										wf.Type = EventTypes.Processing;
										wf.Attributes = evt.Attributes;
										wfevents.Add(wf);
									}
								}
							}
						}
						else
						{
							session.Open();
							for(int j = 0 ;j < objList.Count;j++)
							{
								foreach(IWFActivityDefinition actDef in (objList[j] as WFWarder).FollowActivities)
								{
									Expression exp = new Expression(typeof(WFActivityInstance));
									exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
									exp.SimpleExpression(ExpressionType.Eq,"NAME",actDef.Name);
									insts = session.Load(typeof(WFActivityInstance),exp,false);
									if(insts.Count!=0)
									{
										IWFActivityInstance inst = insts[0] as WFActivityInstance;
										WFEvent wf = new WFEvent();
										wf.Application = evt.Application;
										wf.Activity = inst;
										wf.ProcInst = evt.ProcInst;
										wf.State = EventStates.Arrived;
										wf.Type = EventTypes.Processing;
										wf.Attributes = evt.Attributes;
										wfevents.Add(wf);
									}
								}
							}
						}
					}
					// CompleteSession is rebuilt inside the transaction as the number of this
					// activity's state tracks whose running state is Pending, and Session is reset
					// to the total number of tracks. For example, three tracks with two Pending
					// give Session 3 and CompleteSession 2.
					evt.Activity.CompleteSession = 0;
					session.BeginTran();
					int i;
					for(i = 0 ;i < wfevents.Count;i++)
					{
						session.Insert(wfevents[i]);
					}
					session.Update(evt);
					session.Update(evt.StateTrack);

					insts = session.Load(typeof(WFStateTrack),new Expression(typeof(WFStateTrack)).SimpleExpression(ExpressionType.Eq,"Header",evt.Activity.ID),true);
					foreach(WFStateTrack track in insts)
					{
						if(track.RunningState == RunningStates.Pending)
							evt.Activity.CompleteSession++;
					}
					evt.Activity.Session = insts.Count;
					evt.Activity.ActivityState = ActivityStates.Completed;
					session.Update(evt.Activity);
					session.CommitTran();
					// Events are sent only after the commit, so a rolled-back completion
					// dispatches nothing.
					for(i = 0 ;i <wfevents.Count;i++)
					{
						((IWFEngineApp)evt.Application).SendEvent(wfevents[i] as WFEvent);
					}
				}
				catch
				{
					session.RollbackTran();
					throw;
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
				// The mutex is set to Pending for this track only after the completion has been
				// stored.
				mutex.SetState(evt.StateTrack.ID,RunningStates.Pending);
			}
		}

		/// <summary>
		/// Resolves the task text against the event; a null result yields an empty string.
		/// </summary>
		private string GetTaskDescription(WFEvent evt,string descriptor)
		{
			object valueText = evt.Application.ParsePropertyValue(evt,descriptor);
			return valueText==null?string.Empty:valueText.ToString();
		}

		/// <summary>
		/// 检查活动血缘关系中前驱活动节点的完成情况
		/// </summary>
		/// <param name="evt"></param>
		/// <param name="activityInstReferDict"></param>
		/// <param name="thisActivity"></param>
		/// <param name="startActivityID"></param>
		/// <returns></returns>
		private bool CheckPrecursorActivity(WFEvent evt,IDictionary activityInstReferDict,
			IWFActivityInstance thisActivity,string startActivityID)
		{
			// Walks the precursor definitions depth first and returns true at the first instance
			// still running, meaning its Session exceeds its CompleteSession (for example, 3
			// against 2). A finished precursor that has precursors of its own is searched in turn.
			// Each name is removed from the dictionary when visited, so no instance is checked
			// twice. The event's own activity and the instance the current level started from are
			// skipped.
			bool precursorOpen = false;
			IWFActivityDefinition[] precActivities = ((IWFPrecurseable)thisActivity.ActivityDefinition).PrecurseActivities;
			IWFActivityDefinition actDef;
			for(int i = 0 ;i <precActivities.Length ; i++)
			{
				actDef = precActivities[i];
				if(activityInstReferDict[actDef.Name]!=null)
				{
					IWFActivityInstance inst = activityInstReferDict[actDef.Name] as WFActivityInstance;
					activityInstReferDict.Remove(actDef.Name);
					if(evt.Activity.ID!=inst.ID && inst.ID!=startActivityID)
					{
						
						if(inst.Session > inst.CompleteSession)
						{
							//并行跳转，强制并行活动闭合。
							precursorOpen = true;
						}
						else if(inst.ActivityDefinition is IWFPrecurseable)
						{
							// The recursive result replaces the flag, and the break below stops
							// the walk once it is true.
							precursorOpen = this.CheckPrecursorActivity(evt,activityInstReferDict,inst,inst.ID);
						}
						if(precursorOpen)
							break;
					}
				}
			}
			return precursorOpen;
		}

		/// <summary>
		/// 取消活动血缘关系中前驱节点
		/// </summary>
		/// <param name="evt"></param>
		/// <param name="activityInstReferDict"></param>
		/// <param name="thisActivity"></param>
		/// <param name="startActivityID"></param>
		private void CancelPrecursorActivity(WFEvent evt,IDictionary activityInstReferDict ,IWFActivityInstance thisActivity,string startActivityID)
		{
			// Same walk as CheckPrecursorActivity, except that each running precursor found is
			// cancelled and the walk continues through all branches instead of stopping. A running
			// precursor's own precursors are not visited.
			IWFActivityDefinition[] precActivities = ((IWFPrecurseable)thisActivity.ActivityDefinition).PrecurseActivities;
			IWFActivityDefinition actDef;
			for(int i = 0 ;i <precActivities.Length ; i++)
			{
				actDef = precActivities[i];
				if(activityInstReferDict[actDef.Name]!=null)
				{
					IWFActivityInstance inst = activityInstReferDict[actDef.Name] as WFActivityInstance;
					activityInstReferDict.Remove(actDef.Name);
					if(evt.Activity.ID!=inst.ID && inst.ID!=startActivityID)
					{
						if(inst.Session > inst.CompleteSession)
						{
							//并行跳转，强制并行活动取消。
							evt.Application.CancelActivity(inst.ID);
						}
						else if(inst.ActivityDefinition is IWFPrecurseable)
						{
							this.CancelPrecursorActivity(evt,activityInstReferDict,inst,inst.ID);
						}
					}
				}
			}

		}

		/// <summary>
		/// Cancels this event's activity; Execute calls it after the exception actions have run.
		/// </summary>
		public override void HandleEvent(WFEvent evt)
		{
			//发送活动终止信号。	
			evt.Application.CancelActivity(evt.Activity.ID);
		}
	}
}
