/*
 * Cancels a whole process instance. Execute acts only when the mutex reports the process
 * Uncompleted and fails the event with an empty message when it reports Aborted. Cancel runs the
 * cancel actions, cancels every activity instance that still has unfinished tracks through a
 * WFCancelActivityHandler, then marks the process Canceled and the event Completed in one
 * transaction and cleans up the process instance.
 */
using System; 
using System.Collections.Generic; 
using System.Text; 
namespace GalmeLix.BizPark.Basic 
{ 
    /// <summary>
    /// 作废流程
    /// </summary>
    internal sealed class WFCancelProcessHandler :EventHandlerBase ,IWFHandler
    {
        public WFCancelProcessHandler()
        {
        }
        #region IWFHandler 成员

        public void Execute(WFEvent e)
        {
            mutex=GetMutex(e);
            try
            {
                if(mutex.GetState()==RunningStates.Uncompleted)
                {
                    Cancel(e);
                }
                else if(mutex.GetState()==RunningStates.Aborted)
                {
                    FailEvent(e,string.Empty);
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
        /// <summary>
        /// 作废流程
        /// </summary>
        /// <param name="e"></param>
        void Cancel(WFEvent e)
        {
            // Cancel actions run before any activity is touched, while the process still has its
            // previous state.
            ExecuteActions(e, e.ProcInst.ProcessDefinition.CancelActions);
            ISession session=null;
            session=DBSessionFactory.GetGlobalFactory().CreateSession();

            System.Collections.IList ls=null;
            try
            {
                session.Open();

                Expression expr = new Expression(typeof (WFActivityInstance));
                expr.SimpleExpression(ExpressionType.EQ, "procid", e.ProcInst.ID);
                ls = session.Load(typeof(WFActivityInstance), expr, true);
            }
            finally
            {
                // The session is reclaimed before the loop, so each activity cancellation works
                // with sessions of its own.
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
            IWFActivityInstance activityInstance;
            for (int i = 0; i < ls.Count; i++)
            {
                activityInstance=ls[i] as WFActivityInstance;
                // Session counts an activity's tracks and CompleteSession the finished ones, so a
                // larger Session means work is still open. Example: Session 2 and CompleteSession
                // 1 is cancelled; 2 and 2 is skipped.
                if(activityInstance.Session>activityInstance.CompleteSession)
                {
                    WFEvent arg=new WFEvent();
                    arg.Application=e.Application;
                    arg.ProcInst=e.ProcInst;
                    arg.Activity=activityInstance;
                    arg.State=EventStates.None;
                    arg.Type=EventTypes.Cancel;
                    IWFHandler handler=new WFCancelActivityHandler();
                    // The handler runs synchronously; if it throws, the loop stops and the process
                    // is never marked Canceled.
                    handler.Execute(arg);
                }
            }
            e.ProcInst.RunningState=RunningStates.Completed;
            e.ProcInst.ProcessState=ProcessStates.Canceled;
            e.ProcInst.CompleteDate=System.DateTime.Now;

            e.RunningState=RunningStates.Completed;
            e.State=EventStates.Completed;
            e.CompleteDate=System.DateTime.Now;
            try
            {
                session=DBSessionFactory.GetGlobalFactory().CreateSession();
                // Process and event are written in one transaction so neither is saved without the
                // other.
                session.BeginTran();
                session.Update(e.ProcInst);
                session.Update(e);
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
            // Cleanup runs only after the final state has been committed.
            CleanupProcessInstance(e);
        }

        #endregion
        public override void HandleEvent(WFEvent e)
        {
            ExecuteActions(e, e.ProcInst.ProcessDefinition.ExceptionActions);
        }
    }
}
