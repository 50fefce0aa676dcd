/*
 * Completes a workflow task, or the activity directly when the event has no task, and moves the
 * process on to the following activities. ComplateTask closes the task and its assigners in one
 * transaction; for a non-parallel activity it then creates the task for the next participant
 * group, so groups work one after another. It then runs the complete-task actions and calls
 * CompleteActivity, which, under a lock on the mutex, decides whether the track is finished,
 * closes it, recounts the activity's sessions and sends a Create event to each follow activity
 * after commit.
 */
using System; 
using System.Collections.Generic; 
using System.Text; 
namespace GalmeLix.BizPark.Basic 
{ 
    /// <summary>
    /// 完成工作者
    /// </summary>
    internal sealed  class WFCompleteTaskHandler:EventHandlerBase,IWFHandler 
    {
        public WFCompleteTaskHandler()
        {
        }

        #region IWFHandler 成员

        public void Execute(WFEvent e)
        {
            try
            {
                // The mutex must be set before either branch, since both read and update states
                // through it.
                mutex=GetMutex(e);
                // Without a task the event is taken as a request to close the activity itself,
                // skipping the task bookkeeping.
                if(e.Task!=null)
                {
                    ComplateTask(e);
                }
                else
                {
                    CompleteActivity(e);
                }
            }
            catch(Exception ex)
            {
                e.ProcInst.Attributes.SetValue(StringDecryptor.DecryptString(1769256688),ex.Message);
                e.Error=ex.Message;
                HandleEvent(e);
                throw ex;
            }
        }
        void ComplateTask(WFEvent e)
        {
            ISession session=null;
            // Only Uncompleted tasks are processed; a task the mutex reports Completed is ignored,
            // and an Aborted one fails the event with a message formatted from its TaskStates.
            switch (mutex.GetState(e.Task))
            {
                case RunningStates.Uncompleted:
                    e.State=EventStates.Completed;
                    e.RunningState=RunningStates.Completed;
                    e.CompleteDate=System.DateTime.Now;

                    e.Task.RunningState=RunningStates.Completed;
                    e.Task.TaskStates=TaskStates.Completed;
                    e.Task.CompleteDate=System.DateTime.Now;
                    try
                    {
                        session=DBSessionFactory.GetGlobalFactory().CreateSession();
                        session.BeginTran();
                        session.Update(e);
                        session.Update(e.Task);
                        // Assigner rows are deleted in the same transaction, so a completed task
                        // keeps no assigned users.
                        session.Delete(typeof(WFTaskAssigner),new Expression(typeof(WFTaskAssigner)).SimpleExpression(ExpressionType.EQ,"taskid",e.Task.ID));
                        session.CommitTran();
                        // The mutex learns of the completion only after the commit succeeds.
                        mutex.SetState(e.Task.ID,RunningStates.Completed);                    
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
                    //不是并行活动的时候
                    if(!(e.Activity.ActivityDefinition as IWFTaskable).Parallel)
                    {
                        // The definition is cast to IWFTaskable here, so it has to implement that
                        // interface; ParticipantHandler turns its participant setting into an
                        // ordered list of groups.
                        IParticipantHandler handler=new ParticipantHandler(e);
                        IList<WFParticipants> participants=handler.GetParticipants((e.Activity.ActivityDefinition as IWFTaskable).Participant);
                        // Index is the zero-based position of the finished task among the groups,
                        // and a next task is created only while groups remain. Example: 3 groups
                        // and Index 0 gives 3 > 1, so a task for group 1 is made; Index 2 gives 3
                        // > 3, false, so none is.
                        if(participants.Count>e.Task.Index+1)
                        {

                            // The new task belongs to the same state track, copies the task name
                            // of the finished one and takes its priority from the definition.
                            WFTask task = WFTask.CreateInstance(e.StateTrack);
                            task.Task=e.Task.Task;
                            task.Priority=(e.Activity.ActivityDefinition as IWFTaskable).Priority;
                            task.Index=e.Task.Index+1;
                            WFParticipants participant=participants[task.Index];
                            task.Participant=participant.DisplayName;
                            session=DBSessionFactory.GetGlobalFactory().CreateSession();
                            try
                            {
                                session.BeginTran();
                                session.Insert(task);
                                // One assigner row per user in the group is inserted in the same
                                // transaction as the task, so the task is not stored without its
                                // assigners.
                                foreach (WFParticipant pp in participant.Users)
                                {
                                    WFTaskAssigner assigner = new WFTaskAssigner();
                                    assigner.Task=task;
                                    assigner.Userid=pp.Userid;
                                    assigner.UserName=pp.Name;
                                    assigner.Departmentid = pp.Departmentid;						
                                    session.Insert(assigner);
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
                        }
                    }
                    //完成任务活动集
                    ExecuteActions(e, e.Activity.ActivityDefinition.CompleteTaskActions);
                    //完成工作，并推动到下一环节
                    CompleteActivity(e);
                    break;
                // A task already completed is skipped, so a repeated completion event neither
                // reopens work nor advances the process.
                case RunningStates.Completed:
                    break;
                case RunningStates.Aborted:
                    FailEvent(e,string.Format(StringDecryptor.DecryptString(1769256365),e.Task.TaskStates));
                    break;
            }                     
        }
        /// <summary>
        /// 完成活动实例
        /// </summary>
        /// <param name="e"></param>
        void CompleteActivity(WFEvent e)
        {
            // Activity completion runs under a lock on the mutex's SyncRoot, serializing handlers
            // that share this mutex while they count open tasks and advance the process.
            lock(mutex.SyncRoot)
            {
                ISession session=null;
                System.Collections.IList ls;
                // If the mutex's overall state is Aborted, the event fails with a message from the
                // track's ActivityState and nothing is written.
                if(mutex.GetState()==RunningStates.Aborted)
                {
                    FailEvent(e,string.Format(StringDecryptor.DecryptString(1769256393),e.StateTrack.ActivityState));
                    return;
                }
                try
                {
                    session=DBSessionFactory.GetGlobalFactory().CreateSession();
                    Expression expr = new Expression(typeof (WFTask));
                    // Selects this track's tasks whose runningstate is 0; the activity counts as
                    // done when there are none.
                    expr.SimpleExpression(ExpressionType.EQ, "instanceid", e.StateTrack.ID).SimpleExpression(ExpressionType.EQ, "runningstate", 0);

                    session.Open();
                    ls = session.Load(typeof(WFTask), expr, true);
                    bool activityDone = ls.Count == 0;
                    if(!activityDone)
                    {
                        // With NumofParticipants above 0, the activity can finish early once
                        // enough tasks meet a second condition, whose column name comes from
                        // StringDecryptor and is compared with 2; the definition must implement
                        // IWFTaskable for this cast.
                        int numofParticipants=(e.Activity.ActivityDefinition as IWFTaskable).NumofParticipants;
                        if(numofParticipants>0)
                        {
                            expr = new Expression(typeof (WFTask));
                            expr.SimpleExpression(ExpressionType.EQ, "instanceid", e.StateTrack.ID).SimpleExpression(ExpressionType.EQ, StringDecryptor.DecryptString(1769256954), 2);
                            System.Collections.IList tasks=session.Load(typeof(WFTask),expr,true);
                            // Example: NumofParticipants 2, two matching tasks and three still
                            // open: 2 <= 2, so the activity is done and the three open tasks
                            // become Canceled and Completed.
                            if(numofParticipants<=tasks.Count )
                            {
                                activityDone = true;
                                foreach (WFTask task in ls)
                                {
                                    task.TaskStates=TaskStates.Canceled;
                                    task.RunningState=RunningStates.Completed;
                                    task.CompleteDate=System.DateTime.Now;
                                    session.Update(task);
                                }

                            }
                        }
                    }
                    if(activityDone)
                    {
                        ExecuteActions(e, e.Activity.ActivityDefinition.ExitActions);
                        e.StateTrack.ActivityState = ActivityStates.Completed;
                        e.StateTrack.RunningState=RunningStates.Completed;
                        e.StateTrack.CompleteDate=System.DateTime.Now;

                        System.Collections.ArrayList actual=new  System.Collections.ArrayList();
                        if(e.Activity.ActivityDefinition is IWFFollowable)
                        {
                            session.Open();
                            IWFActivityDefinition[] nexts=(e.Activity.ActivityDefinition as IWFFollowable).FollowActivities;
                            foreach (IWFActivityDefinition def in nexts)
                            {
                                // With several successors, end-activity definitions among them are
                                // skipped; a sole end successor is still followed. Example:
                                // successors A and End send only A's event.
                                if(nexts.Length>1 && def is WFEndActivityDefinition)
                                {
                                    continue;

                                }
                                expr = new Expression(typeof (WFActivityInstance));
                                expr.SimpleExpression(ExpressionType.EQ, "procid", e.ProcInst.ID).SimpleExpression(ExpressionType.EQ, "activitydefname", def.Name);
                                
                                // A successor gets an event only if an activity instance with its
                                // definition name already exists in this process; the first match
                                // is used.
                                ls = session.Load(typeof(WFActivityInstance), expr, false );
                                if(ls.Count!=0)
                                {
                                    IWFActivityInstance activityInstance=ls[0] as WFActivityInstance;

                                    WFEvent arg=new WFEvent();
                                    arg.Application=e.Application;
                                    arg.Activity=activityInstance;
                                    arg.ProcInst=e.ProcInst;
                                    arg.State=EventStates.None;
                                    arg.Type=EventTypes.Create;
                                    arg.Attributes=e.Attributes;
                                    actual.Add(arg);
                                }
                            }
                        }

                        e.Activity.CompleteSession=0;
                        session.BeginTran();
                        try
                        {
                            for (int i = 0; i < actual.Count; i++)
                            {
                                // Events are inserted in the same transaction as the track and
                                // activity updates, so successors are stored only if the activity
                                // closes.
                                session.Insert(actual[i]);
                            }
                            session.Update(e.StateTrack);
                            expr = new Expression(typeof (WFStateTrack));
                            expr.SimpleExpression(ExpressionType.EQ, "activityid", e.Activity.ID);
                            // All tracks of the activity are reloaded: Session becomes their count
                            // and CompleteSession the number with RunningState Completed, the pair
                            // WFCancelProcessHandler compares. Example: 3 tracks with 2 completed
                            // give Session 3, CompleteSession 2.
                            ls = session.Load(typeof(WFStateTrack), expr, true);
                            foreach (WFStateTrack track in ls)
                            {
                                if(track.RunningState==RunningStates.Completed)
                                {
                                    e.Activity.CompleteSession++;
                                }
                            }
                            e.Activity.Session=ls.Count;
                            e.Activity.ActivityState=ActivityStates.Completed;
                            session.Update(e.Activity);
                            session.CommitTran();
                            // Events are sent only after the commit, so successor handlers find
                            // the saved state.
                            for (int i = 0; i < actual.Count; i++)
                            {
                                ((IWFEngineApp)e.Application).SendEvent(actual[i] as WFEvent);
                            }                          
                        }
                        catch
                        {
                            session.RollbackTran();
                            throw;
                        }                       
                        // Reached only when the commit and every send succeeded; the mutex then
                        // records the track as Completed.
                        mutex.SetState(e.StateTrack.ID,RunningStates.Completed);
                    }
                  

                }
                catch (Exception ex)
                {
                    // Exceptions raised while closing the activity are logged here and
                    // rethrown, so Execute's error handling runs and the event is marked failed.
                    Logger.Write(ex);
                    throw;
                }
                finally
                {
                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }

            }
        }
        /// <summary>
        /// Exception handling runs the activity definition's exception actions.
        /// </summary>
        public override void HandleEvent(WFEvent e)
        {
            ExecuteActions(e, e.Activity.ActivityDefinition.ExceptionActions);
        }
        #endregion
    }
}
