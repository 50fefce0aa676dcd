/*
 * Starts a process instance in three stages, each checking the process state the previous stage
 * set and then calling the next. DoProceeding creates and stores one activity instance per
 * activity definition and moves the process from Open to Assigned. InitProcess runs the load
 * actions and moves it to Running. RuningProcess marks the process Completed and sends a
 * Processing event for the start activity. A process already past Open resumes at the stage that
 * matches its state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace GalmeLix.BizPark.Basic
{
	internal sealed class WFPerformProcessHandler : EventHandlerBase, IWFHandler
	{
		public WFPerformProcessHandler()
		{
		}
		#region IWFHandler 成员

		/// <summary>
		/// Runs the stages. On an exception, the message goes into the process attributes and onto
		/// the event, the process exception actions run, and HandleEvent stores the process as
		/// Canceled before the exception is rethrown.
		/// </summary>
		public void Execute(WFEvent aflowEvent)
		{
			this.mutex = GetMutex(aflowEvent);
			try
			{
				DoProceeding(aflowEvent);
			}
			catch(Exception exp)
			{
				aflowEvent.ProcInst.Attributes.SetValue(DefinitionStringsDefine.sEX_ERR_MSG,exp.Message);		
				aflowEvent.Error = exp.Message;
				ExecuteActions(aflowEvent,aflowEvent.ProcInst.ProcessDefinition.ExceptionActions);
				HandleEvent(aflowEvent);
				throw exp;
			}
		}
		#endregion
		private void DoProceeding(WFEvent evt)
		{
			if(evt.ProcInst.ProcessState == ProcessStates.Open)
			{
				#region 创建活动实例

				evt.State = EventStates.Finished;
				evt.ProcInst.ProcessState = ProcessStates.Assigned;
				IWFActivityInstance insActivity=null;
				ISession session = null;
				try
				{
					session = DBSessionFactory.GetGlobalFactory().CreateSession();
					session.BeginTran();
					// Each activity's Fields object is inserted before the activity itself, and
					// all inserts share one transaction with the event and process updates.
					foreach(IWFActivityDefinition acDef in evt.ProcInst.ProcessDefinition.Activities)
					{
						insActivity = WFActivityInstance.CreateInstance(acDef,evt.ProcInst);
						session.Insert(insActivity.Fields);
						session.Insert(insActivity);
						insActivity = null;
					}
					session.Update(evt);
					session.Update(evt.ProcInst);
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
			this.InitProcess(evt);
		}

		/// <summary>
		/// 初始化流程
		/// </summary>
		/// <param name="evt"></param>
		private void InitProcess(WFEvent evt)
		{
			if(evt.ProcInst.ProcessState == ProcessStates.Assigned)
			{
				evt.ProcInst.ProcessState = ProcessStates.Running;
				ExecuteActions(evt,evt.ProcInst.ProcessDefinition.LoadActions);
				ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
				try
				{
					session.Open();
					session.Update(evt.ProcInst);
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
			}
			this.RuningProcess(evt);
		}

		/// <summary>
		/// 流程运行状态
		/// </summary>
		/// <param name="evt"></param>
		private void RuningProcess(WFEvent evt)
		{
			if(evt.ProcInst.ProcessState == ProcessStates.Running)
			{
				// If no start activity instance is found, none of these changes is stored and no
				// event is sent.
				evt.ProcInst.ProcessState = ProcessStates.Completed;
				evt.State = EventStates.Accepted;
				evt.RunningState = RunningStates.Pending;
				evt.CompleteDate = System.DateTime.Now;
				ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
				try
				{
					IList insts;
					Expression exp = new Expression(typeof(WFActivityInstance));
					exp.SimpleExpression(ExpressionType.Eq,"PROC_INST_ID",evt.ProcInst.ID);
					exp.SimpleExpression(ExpressionType.Eq,"NAME",evt.ProcInst.ProcessDefinition.StartActivity.Name);
					session.Open();
					insts = session.Load(typeof(WFActivityInstance),exp,false);
					if(insts.Count>0)
					{
						IWFActivityInstance inst = insts[0] as WFActivityInstance;
						WFEvent wfEvent = new WFEvent();
						wfEvent.Activity = inst;
						wfEvent.ProcInst = evt.ProcInst;
						wfEvent.Application = evt.Application;
						wfEvent.State = EventStates.Arrived;
						wfEvent.Type = EventTypes.Processing;
						wfEvent.Attributes = evt.Attributes;
						// The new event is stored in the same transaction as the state changes and
						// sent only after the commit.
						session.BeginTran();
						try
						{
							session.Update(evt);
							session.Update(evt.ProcInst);
							session.Insert(wfEvent);
							session.CommitTran();
							((IWFEngineApp)evt.Application).SendEvent(wfEvent);
						}
						catch
						{
							session.RollbackTran();
							throw;
						}
					}
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}
			}
		} 

		/// <summary>
		/// Marks the process Canceled and Pending with the current time and stores it outside a
		/// transaction.
		/// </summary>
		public override void HandleEvent(WFEvent evt)
		{
			ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
			try
			{
				evt.ProcInst.RunningState = RunningStates.Pending;
				evt.ProcInst.ProcessState = ProcessStates.Canceled;
				evt.ProcInst.CompleteDate = System.DateTime.Now;
				session.Open();
				session.Update(evt.ProcInst);
			}
			finally
			{
				DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
			}
		}
	}
}
