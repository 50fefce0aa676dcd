/*
 * Suspends a running workflow process instance in response to a WFEvent. SuspendProcess accepts
 * only a running instance and runs the definition's suspend actions. In one transaction it then
 * marks the event completed and stops the instance plus the tasks and state tracks matched on its
 * ID and a field equal to 0. Cleanup of the instance follows only after a successful commit.
 * Failures are recorded on the instance and event, exception actions run, and the exception is
 * rethrown.
 */
using System;
using System.Collections;
namespace GalmeLix.BizPark.Basic {
    internal sealed class WFSuspendProcessHandler : EventHandlerBase, IWFHandler
    {
        public WFSuspendProcessHandler()
        {}

        public void Execute(WFEvent wfEvent) {
            mutex = GetMutex(wfEvent);
            try {
                SuspendProcess(wfEvent);
            } catch (Exception ex) {
                wfEvent.ProcInst.Attributes.SetValue(StringDecryptor.DecryptString(1769256688), ex.Message);
                wfEvent.Error = ex.Message;
                HandleEvent(wfEvent);
                throw ex;
            }
        }

        private void SuspendProcess(WFEvent wfEvent) {
            RunningStates state = mutex.GetState();
            // Any state but Running, including an instance already stopped, fails the event with a
            // message built from the instance's ProcessState.
            if (state != RunningStates.Running) {
                FailEvent(wfEvent, string.Format(StringDecryptor.DecryptString(1769256192), wfEvent.ProcInst.ProcessState));
                return;
            }

            // Suspend actions run before the transaction, so a throwing action leaves the database
            // untouched.
            ExecuteActions(wfEvent, wfEvent.ProcInst.ProcessDefinition.SuspendActions);
            ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
            try {
                try {
                    session.BeginTran();
                    wfEvent.RunningState = RunningStates.Stopped;
                    wfEvent.State = EventStates.Completed;
                    wfEvent.CompleteDate = DateTime.Now;
                    wfEvent.ProcInst.RunningState = RunningStates.Stopped;

                    IList list;
                    Expression expression = new Expression(typeof(WFTask));
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256794), 0);
                    // Unlike resume, no task state is checked in code: every task the query
                    // returns is stopped.
                    list = session.Load(typeof(WFTask), expression, true);
                    for (int i = 0; i < list.Count; i++) {
                        WFTask task = list[i] as WFTask;
                        task.RunningState = RunningStates.Stopped;
                        session.Update(task);
                    }

                    expression = new Expression(typeof(WFStateTrack));
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256794), 0);
                    list = session.Load(typeof(WFStateTrack), expression, true);
                    for (int i = 0; i < list.Count; i++) {
                        WFStateTrack stateTrack = list[i] as WFStateTrack;
                        stateTrack.RunningState = RunningStates.Stopped;
                        session.Update(stateTrack);
                    }

                    session.Update(wfEvent);
                    session.Update(wfEvent.ProcInst);
                    // Event, instance, task and track updates commit together or roll back
                    // together.
                    session.CommitTran();
                } catch {
                    session.RollbackTran();
                    throw;
                }
            } finally {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
            // Reached only after a commit, since every failure above is rethrown.
            CleanupProcessInstance(wfEvent);
        }

        public override void HandleEvent(WFEvent wfEvent) {
            ExecuteActions(wfEvent, wfEvent.ProcInst.ProcessDefinition.ExceptionActions);
        }
    }
}
