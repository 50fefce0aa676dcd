/*
 * Arms a timer for a state track's due date and, when it fires, ends the timed-out activity and
 * starts the configured timeout activities. Execute registers a one-shot wait with the engine
 * application, passing the event as state. OnTimeout runs on the pool thread under the mutex's
 * SyncRoot lock and re-arms through Execute while the due date is still ahead. Once the due date
 * has passed, it runs the timeout actions. In one transaction it then inserts StartActivity
 * events, cancels the track's open tasks and closes the event, track and activity. The new events
 * are sent after the commit, and OnTimeout failures go to FailTimeout.
 */
using System;
using System.Threading;
using System.Collections;
namespace GalmeLix.BizPark.Basic {
    internal sealed class WFTimeoutHandler : EventHandlerBase, IWFHandler
    {
        public WFTimeoutHandler()
        {}

        public void Execute(WFEvent wfEvent) {
            // The process instance and this state track must both be running; otherwise the event
            // fails with a fixed message and no timer is set.
            if (wfEvent.ProcInst.RunningState == RunningStates.Running && wfEvent.StateTrack.RunningState == RunningStates.Running) {
                try {
                    // The wait handle registered below starts unsignalled and this code keeps no
                    // reference to it, so the callback arrives through the timeout.
                    TimeSpan remaining = wfEvent.StateTrack.DueDate - DateTime.Now;
                    // A due date already past is clamped to 0, so the callback fires at once. One
                    // wait is at most int.MaxValue ms, about 24.8 days: a later due date is waited
                    // for in steps, OnTimeout arming the timer again for the rest.
                    double milliseconds = remaining.TotalMilliseconds;
                    // Example: a due date 30 days ahead is 2,592,000,000 ms, above int.MaxValue
                    // (2,147,483,647), so the first wait is 2,147,483,647 ms and the re-armed wait
                    // covers the remaining 444,516,353 ms.
                    if (milliseconds < 0d) {
                        milliseconds = 0d;
                    } else if (milliseconds > int.MaxValue) {
                        milliseconds = int.MaxValue;
                    }
                    ((IWFEngineApp)wfEvent.Application).RegisterWaitForSingleObject(new AutoResetEvent(false), new WaitOrTimerCallback(OnTimeout), wfEvent, (int)milliseconds, true);
                } catch (Exception ex) {
                    wfEvent.ProcInst.Attributes.SetValue(StringDecryptor.DecryptString(1769256688), ex.Message);
                    wfEvent.Error = ex.Message;
                    HandleEvent(wfEvent);
                    // Registration errors are recorded on the instance and event, and the
                    // activity's exception actions run before the rethrow.
                    throw ex;
                }
                return;
            }
            FailEvent(wfEvent, StringDecryptor.DecryptString(1769258295));
        }

        private void OnTimeout(object state, bool timedOut) {
            WFEvent wfEvent = state as WFEvent;
            // Locking SyncRoot serializes timeout callbacks that obtain the same mutex.
            mutex = GetMutex(wfEvent);
            lock (mutex.SyncRoot) {
                ISession session = null;
                RunningStates runningState = mutex.GetState(wfEvent.StateTrack);
                // Only a track still Running proceeds; a Terminated track also fails the event,
                // while any other state returns quietly without re-arming the timer.
                if (runningState != RunningStates.Running) {
                    if (runningState == RunningStates.Terminated) {
                        FailEvent(wfEvent, string.Format(StringDecryptor.DecryptString(1769256393), wfEvent.StateTrack.ActivityState));
                    }
                    return;
                }
                // A wait cut short at its limit leaves the due date ahead: the timer is armed again.
                if (wfEvent.StateTrack.DueDate > DateTime.Now) {
                    Execute(wfEvent);
                    return;
                }

                try {
                    // Timeout actions run before any state change, so a throwing action leaves the
                    // track and activity untouched.
                    ExecuteActions(wfEvent, wfEvent.Activity.ActivityDefinition.TimeoutActions);
                } catch (Exception ex) {
                    FailTimeout(wfEvent, ex);
                    return;
                }
                IWFTimeoutable timeoutable = wfEvent.Activity.ActivityDefinition as IWFTimeoutable;
                // With no timeout activities configured, only the actions run: the track, event
                // and activity stay open.
                if (timeoutable.TimeoutActivities.Length == 0) {
                    return;
                }

                // These in-memory changes reach the database only through the transaction below;
                // on rollback the stored rows keep their old values.
                wfEvent.StateTrack.ActivityState = ActivityStates.Terminated;
                wfEvent.StateTrack.RunningState = RunningStates.Stopped;
                wfEvent.StateTrack.CompleteDate = DateTime.Now;
                wfEvent.State = EventStates.Completed;
                wfEvent.RunningState = RunningStates.Stopped;
                wfEvent.CompleteDate = DateTime.Now;

                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                try {
                    ArrayList newEvents = new ArrayList();
                    IList list;
                    session.Open();
                    // Looked up through a plain opened session before the transaction; a
                    // definition with no instance in this process is skipped, and only the first
                    // match is used.
                    foreach (IWFActivityDefinition activityDefinition in timeoutable.TimeoutActivities) {
                        Expression expression = new Expression(typeof(WFActivityInstance));
                        expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256824), wfEvent.ProcInst.ID);
                        expression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256738), activityDefinition.Name);
                        list = session.Load(typeof(WFActivityInstance), expression, false);
                        if (list.Count != 0) {
                            IWFActivityInstance activity = list[0] as WFActivityInstance;
                            WFEvent newEvent = new WFEvent();
                            newEvent.Application = wfEvent.Application;
                            newEvent.Activity = activity;
                            newEvent.ProcInst = wfEvent.ProcInst;
                            newEvent.State = EventStates.Waiting;
                            newEvent.Type = EventTypes.StartActivity;
                            // New events carry the timed-out event's Attributes.
                            newEvent.Attributes = wfEvent.Attributes;
                            newEvents.Add(newEvent);
                        }
                    }

                    session.BeginTran();
                    try {
                        for (int i = 0; i < newEvents.Count; i++) {
                            session.Insert(newEvents[i]);
                        }

                        // Only taskable activities have tasks to cancel; each task of this track
                        // not yet stopped is cancelled, stopped and stamped, and its assigner rows
                        // are deleted.
                        if (wfEvent.Activity.ActivityDefinition is IWFTaskable) {
                            Expression taskExpression = new Expression(typeof(WFTask));
                            taskExpression.SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256417), wfEvent.StateTrack.ID);
                            list = session.Load(typeof(WFTask), taskExpression, true);
                            for (int i = 0; i < list.Count; i++) {
                                WFTask task = list[i] as WFTask;
                                if (task.RunningState != RunningStates.Stopped) {
                                    task.TaskStates = TaskStates.Cancelled;
                                    task.RunningState = RunningStates.Stopped;
                                    task.CompleteDate = DateTime.Now;
                                    session.Update(task);
                                    session.Delete(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner)).SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256805), task.ID));
                                }
                            }
                        }

                        session.Update(wfEvent);
                        session.Update(wfEvent.StateTrack);

                        // Loaded after this track's update so the recount can see it as stopped.
                        // Example: three tracks with this one and one other stopped give
                        // CompleteSession 2 and Session 3.
                        list = session.Load(typeof(WFStateTrack), new Expression(typeof(WFStateTrack)).SimpleExpression(ExpressionType.Equal, StringDecryptor.DecryptString(1769256777), wfEvent.Activity.ID), true);
                        wfEvent.Activity.CompleteSession = 0;
                        foreach (WFStateTrack stateTrack in list) {
                            if (stateTrack.RunningState == RunningStates.Stopped) {
                                wfEvent.Activity.CompleteSession += 1;
                            }
                        }
                        wfEvent.Activity.Session = list.Count;
                        // The activity is terminated whatever the counts are.
                        wfEvent.Activity.ActivityState = ActivityStates.Terminated;
                        session.Update(wfEvent.Activity);
                        session.CommitTran();

                        // Sending follows the commit, so the new events are stored before any
                        // handler receives them.
                        for (int i = 0; i < newEvents.Count; i++) {
                            ((IWFEngineApp)wfEvent.Application).SendEvent(newEvents[i] as WFEvent);
                        }
                    } catch {
                        session.RollbackTran();
                        throw;
                    }
                } catch (Exception ex) {
                    // The track is not marked stopped, and the activity stays open.
                    FailTimeout(wfEvent, ex);
                    return;
                } finally {
                    DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                }
                // Reached only after the commit; records Stopped for this track on the shared
                // mutex while the lock is still held.
                mutex.SetState(wfEvent.StateTrack.ID, RunningStates.Stopped);
            }
        }

        /// <summary>
        /// Nobody catches on the timer's pool thread: a failure is logged and recorded on the event.
        /// </summary>
        private void FailTimeout(WFEvent wfEvent, Exception ex) {
            Logger.Write(ex);
            // A failure while recording is caught and logged rather than propagated.
            try {
                FailEvent(wfEvent, ex.Message);
            } catch (Exception saveError) {
                Logger.Write(saveError);
            }
        }

        public override void HandleEvent(WFEvent wfEvent) {
            // Unlike the process handlers, exception actions come from the activity definition.
            ExecuteActions(wfEvent, wfEvent.Activity.ActivityDefinition.ExceptionActions);
        }
    }
}
