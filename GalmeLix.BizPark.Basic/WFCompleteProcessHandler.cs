/*
 * Finishes a process instance when the mutex reports it Uncompleted. Unless the process is
 * Suspended, the definition's exit actions run and the event and process are marked Completed in
 * one transaction; cleanup of the process instance follows in both cases. An Aborted state fails
 * the event, and any exception is recorded, the exception actions run, and HandleEvent marks the
 * process Canceled before rethrowing.
 */
using System; 
using System.Text; 
namespace GalmeLix.BizPark.Basic 
{ 
    /// <summary>
    /// 完成流程工作者
    /// </summary>
    internal sealed class WFCompleteProcessHandler :EventHandlerBase,IWFHandler
    {
        public WFCompleteProcessHandler()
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
                    // A suspended process is not marked Completed, yet CleanupProcessInstance
                    // below still runs for it.
                    if(e.ProcInst.ProcessState!=ProcessStates.Suspended)
                    {
                        // Exit actions run before any state is changed, so a failure in them
                        // reaches the catch block before anything is marked Completed.
                        ExecuteActions(e, e.ProcInst.ProcessDefinition.ExitActions);                                   
                        e.State=EventStates.Completed;
                        e.RunningState=RunningStates.Completed;
                        e.CompleteDate=System.DateTime.Now;
                        e.ProcInst.RunningState=RunningStates.Completed;
                        e.ProcInst.ProcessState=ProcessStates.Completed;
                        e.ProcInst.CompleteDate=System.DateTime.Now;
                        ISession session=DBSessionFactory.GetGlobalFactory().CreateSession();
                        
                        try
                        {
                            session.BeginTran();
                            session.Update(e);
                            session.Update(e.ProcInst);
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

                    CleanupProcessInstance(e);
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
                // Exception actions run here directly, and HandleEvent then saves the process as
                // Canceled, so a failed completion ends with a canceled process.
                ExecuteActions(e, e.ProcInst.ProcessDefinition.ExceptionActions);
                HandleEvent(e);
                throw ex;
            }
        }

        #endregion
        public override void HandleEvent(WFEvent e)
        {
            // No transaction is used: only the process instance row is written, and the event
            // itself is not updated.
            ISession session=DBSessionFactory.GetGlobalFactory().CreateSession();
            try
            {
                e.ProcInst.RunningState=RunningStates.Completed;
                e.ProcInst.ProcessState=ProcessStates.Canceled;
                e.ProcInst.CompleteDate=System.DateTime.Now;

                session.Open();
                session.Update(e.ProcInst);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }

        }

    }
}
