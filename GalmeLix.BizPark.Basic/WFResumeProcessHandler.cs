/*
 * Resumes a stopped workflow process instance in response to a WFEvent. Execute takes the event's
 * mutex and calls ResumeProcess. ResumeProcess checks the instance state and runs the definition's
 * resume actions. In one transaction it then marks the event completed and sets the instance, its
 * unfinished tasks and its unfinished state tracks running. After the commit it reloads the
 * instance's events that match a field equal to 0 and sends each back through the engine
 * application. Any exception is recorded on the instance and the event, the exception actions run,
 * and the exception is rethrown.
 */
using System;
using System.Collections;
using System.Threading;
namespace GalmeLix.BizPark.Basic {
    internal sealed class WFResumeProcessHandler : EventHandlerBase, IWFHandler
    {
        public WFResumeProcessHandler()
        {}

        public void Execute(WFEvent wfEvent) {
            // ResumeProcess reads the instance's running state from this mutex field.
            mutex = GetMutex(wfEvent);
            try {
                ResumeProcess(wfEvent);
            } catch (Exception ex) {
                wfEvent.ProcInst.Attributes.SetValue(StringDecryptor.DecryptString(1769256688), ex.Message);
                wfEvent.Error = ex.Message;
                HandleEvent(wfEvent);
                // Runs after the exception actions; if HandleEvent itself throws, that exception
                // propagates instead.
                throw ex;
            }
        }

        private void ResumeProcess(WFEvent wfEvent) {
            ISession session = null;
            IList list;
            RunningStates state = mutex.GetState();
            // An instance already running has nothing to resume, and the event is left untouched.
            if (state == RunningStates.Running) {
                return;
            }
            if (state == RunningStates.Terminated) {
                FailEvent(wfEvent, string.Format(StringDecryptor.DecryptString(1769256192), wfEvent.ProcInst.ProcessState));
                return;
            }

            // Resume actions run before any database change, so if one throws nothing has been
            // written and Execute's catch handles it.
            ExecuteActions(wfEvent, wfEvent.ProcInst.ProcessDefinition.ResumeActions);
            Expression expression;
            try {
                try {
                    session = DBSessionFactory.GetGlobalFactory().CreateSession();
                    session.BeginTran();
                    wfEvent.RunningState = RunningStates.Stopped;
                    wfEvent.State = EventStates.Completed;
                    wfEvent.CompleteDate = DateTime.Now;
                    wfEvent.ProcInst.RunningState = RunningStates.Running;

                    expression = new Expression(typeof(WFTask));
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
                    list = session.Load(typeof(WFTask), expression, true);
                    for (int i = 0; i < list.Count; i++) {
                        WFTask task = list[i] as WFTask;
                        // Cancelled and completed tasks keep their running state; every other task
                        // of the instance is set running.
                        if (task.TaskStates != TaskStates.Cancelled && task.TaskStates != TaskStates.Completed) {
                            task.RunningState = RunningStates.Running;
                            session.Update(task);
                        }
                    }

                    expression = new Expression(typeof(WFStateTrack));
                    expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
                    list = session.Load(typeof(WFStateTrack), expression, true);
                    for (int i = 0; i < list.Count; i++) {
                        WFStateTrack stateTrack = list[i] as WFStateTrack;
                        if (stateTrack.ActivityState != ActivityStates.Terminated && stateTrack.ActivityState != ActivityStates.Completed) {
                            stateTrack.RunningState = RunningStates.Running;
                            session.Update(stateTrack);
                        }
                    }

                    session.Update(wfEvent);
                    session.Update(wfEvent.ProcInst);
                    session.CommitTran();
                } catch {
                    // A failure anywhere in the transaction rolls back the task, track, event and
                    // instance updates together before rethrowing.
                    session.RollbackTran();
                    throw;
                }
            } finally {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }

            // Loaded in a separate, non-transactional session after the commit, so the re-sent
            // events go out only once the instance is stored as running.
            expression = new Expression(typeof(WFEvent));
            expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
            expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256794), 0);
            try {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                session.Open();
                list = session.Load(typeof(WFEvent), expression, false);
            } finally {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }

            for (int i = 0; i < list.Count; i++) {
                (list[i] as WFEvent).Application = wfEvent.Application;
                ((IWFEngineApp)wfEvent.Application).SendEvent(list[i] as WFEvent);
                // Each send is followed by a 10 ms pause; re-sending 5 events holds this thread
                // about 50 ms.
                Thread.Sleep(10);
            }
        }

        public override void HandleEvent(WFEvent wfEvent) {
            // Exception actions come from the process definition, not the activity.
            ExecuteActions(wfEvent, wfEvent.ProcInst.ProcessDefinition.ExceptionActions);
        }
    }
}
