/*
 * Cancels one activity instance of a running process. Execute skips activities already Completed
 * or Canceled; otherwise Cancel loads the activity's state tracks whose runningstate is 0 and
 * passes each one to DoCancel through e.StateTrack, then marks the activity and the event
 * finished. DoCancel reads each track's state from the shared mutex set in Execute, closes the
 * track's open tasks when the definition is taskable, and records the track as Completed in the
 * mutex. On any exception the message is written to the process attributes and to e.Error, the
 * definition's exception actions run, and the exception is rethrown.
 */
using System; 
using System.Collections.Generic; 
using System.Text; 
namespace GalmeLix.BizPark.Basic 
{ 
    /// <summary>
    /// 作废工作者
    /// </summary>    
    internal sealed  class WFCancelActivityHandler:EventHandlerBase,IWFHandler    
    {
        public WFCancelActivityHandler()
        {
        }

  #region IWFHandler 成员
        public void Execute(WFEvent e)
        {
            // The mutex field must be set before Cancel runs, because DoCancel reads and updates
            // track states through it.
            mutex=GetMutex(e);
            try
            {
                // Completed and Canceled activities are left as they are, so a second cancel
                // request for the same activity changes nothing.
                if(e.Activity.ActivityState!=ActivityStates.Completed && e.Activity.ActivityState!=ActivityStates.Canceled)
                {
                    Cancel(e);
                }  
            }
            catch(Exception ex)
            {
                // The message is stored in the process attributes under a key from
                // StringDecryptor, so it stays with the process instance as well as on the event.
                e.ProcInst.Attributes.SetValue(StringDecryptor.DecryptString(1769256688),ex.Message);
                e.Error=ex.Message;
                HandleEvent(e);
                throw ex;
            }
        }
        /// <summary>
        /// 取消活动实例
        /// </summary>
        /// <param name="e"></param>
        void Cancel(WFEvent e)
        {
            // This session only loads the open tracks and writes the activity and the event;
            // DoCancel closes each track with a session of its own.
            ISession session=DBSessionFactory.GetGlobalFactory().CreateSession();
            try
            {
                Expression expr = new Expression(typeof (WFStateTrack));
                expr.SimpleExpression(ExpressionType.EQ, "activityid", e.Activity.ID).SimpleExpression( ExpressionType.EQ, "runningstate", 0 );

                session.Open();
                System.Collections.IList ls = session.Load(typeof(WFStateTrack), expr, true);
                for (int i = 0; i < ls.Count; i++)
                {
                    // e.StateTrack doubles as the argument for DoCancel, so after the loop it
                    // holds the last track loaded.
                    e.StateTrack=ls[i] as WFStateTrack;
                    DoCancel(e);
                }
                // Setting CompleteSession equal to Session makes every track look finished, so
                // WFCancelProcessHandler, which only cancels activities with Session greater than
                // CompleteSession, skips this one later. Example: Session 3 and CompleteSession 1
                // end as 3 and 3.
                e.Activity.CompleteSession = e.Activity.Session;
                e.Activity.ActivityState = ActivityStates.Canceled;
                e.State=EventStates.Completed;
                e.RunningState=RunningStates.Completed;
                
                e.CompleteDate=System.DateTime.Now;
                session.Update(e.Activity);
                session.Update(e);

            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }           
        }
        /// <summary>
        /// 执行取消任务
        /// </summary>
        /// <param name="e"></param>
        void DoCancel(WFEvent e)
        {    
            ISession session=null;

            // The switch follows the state the mutex reports for the track, not the loaded row:
            // Uncompleted closes it, Completed does nothing, Aborted fails the event.
            RunningStates state=mutex.GetState(e.StateTrack);
            switch (state)
            {
                case RunningStates.Uncompleted:
                    try
                    {
                        session=DBSessionFactory.GetGlobalFactory().CreateSession();
                        if(e.Activity.ActivityDefinition is IWFTaskable)
                        {
                            //取消工作
                            try
                            {
                                session.BeginTran();
                                WFTask task;
                                Expression expr=new Expression(typeof(WFTask));
                                expr.SimpleExpression(ExpressionType.EQ,"instanceid",e.StateTrack.ID);
                                System.Collections.IList tasks=session.Load(typeof(WFTask),expr,true);
                                // The commit follows this check, so the transaction is closed
                                // whether or not a task is found.
                                if(tasks.Count>0)
                                {
                                    for (int i = 0; i < tasks.Count; i++)
                                    {
                                        task=tasks[i] as WFTask;
                                        // Tasks already completed keep their state; only open
                                        // tasks become Canceled, and their assigner rows are
                                        // deleted with them.
                                        if(task.RunningState!=RunningStates.Completed)
                                        {
                                            task.TaskStates=TaskStates.Canceled;
                                            task.RunningState=RunningStates.Completed;
                                            task.CompleteDate=System.DateTime.Now;
                                            session.Update(task);
                                            session.Delete(typeof(WFTaskAssigner),new Expression(typeof(WFTaskAssigner)).SimpleExpression(ExpressionType.EQ,"taskid",task.ID));
                                            task=null;
                                        }
                                    }
                                }
                                session.CommitTran();


                            }
                            catch
                            {
                                session.RollbackTran();
                                throw;
                            }

                        }
                        e.StateTrack.ActivityState = ActivityStates.Canceled;
                        e.StateTrack.RunningState=RunningStates.Completed;
                        e.StateTrack.CompleteDate=System.DateTime.Now;
                        try
                        {
                            session.Open();
                            session.Update(e.StateTrack);
                            // The mutex is told the track is Completed only after the database
                            // update has succeeded.
                            mutex.SetState(e.StateTrack.ID,RunningStates.Completed);
                        }
                        catch
                        {
                            throw;
                        }

                    }
                    finally
                    {
                        DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                    }
                    break;
                case RunningStates.Completed:
                    break;
                case RunningStates.Aborted:
                    // The failure message is formatted from the track's current ActivityState.
                    FailEvent(e,string.Format(StringDecryptor.DecryptString(1769256393), e.StateTrack.ActivityState));
                    break;
            }
           
        }

        #endregion
        /// <summary>
        /// Exception handling here runs the actions the activity definition lists for exceptions.
        /// </summary>
        public override void HandleEvent(WFEvent e)
        {
            ExecuteActions(e, e.Activity.ActivityDefinition.ExceptionActions);
        }
    }
}
