/*
 * Drives two engine handlers through an IWFApplication whose calls are answered by lambdas each
 * test sets up, with no running engine. FakeApplication turns every interface call into a lookup
 * by method name, CreateInternal builds a handler class from its name, and TaskEvent ties an event
 * to a task activity in a process. The timeout test records the waits the handler asks for and
 * fires the captured callback once; the participant test resolves a sub-department rule and checks
 * the users it gathers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class EngineHandlerTests
    {
        // The engine's application as the handlers see it: each method answers from the table,
        // by name.
        private sealed class FakeApplication : RealProxy, IRemotingTypeInfo
        {
            /// <summary>
            /// Keyed by method name alone, so overloads share one answer; each lambda gets the
            /// call's arguments in order and returns the call's result.
            /// </summary>
            private readonly IDictionary<string, Func<object[], object>> answers;

            private FakeApplication(IDictionary<string, Func<object[], object>> answers)
                : base(typeof(IWFApplication))
            {
                this.answers = answers;
            }

            public static IWFApplication Create(IDictionary<string, Func<object[], object>> answers)
            {
                // Callers hold only the transparent proxy, so every call on the returned
                // IWFApplication is routed to Invoke below.
                return (IWFApplication)new FakeApplication(answers).GetTransparentProxy();
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o)
            {
                // Accepting any interface lets the proxy be cast to interfaces besides
                // IWFApplication; their calls still go to the answer table.
                return fromType.IsInterface;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Func<object[], object> answer;
                // A method with no answer reaches the caller as a thrown NotSupportedException
                // carrying the method name, so an unexpected call fails the test.
                if (!answers.TryGetValue(call.MethodName, out answer))
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                return new ReturnMessage(answer(call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        private static object CreateInternal(string typeName, params object[] args)
        {
            // Looked up by full name in the assembly holding WFEvent; throwOnError makes a
            // misspelt name throw here rather than give null.
            Type type = typeof(WFEvent).Assembly.GetType("GalmeLix.BizPark.Basic." + typeName, true);
            return Activator.CreateInstance(type, args);
        }

        private static WFEvent TaskEvent(IWFApplication app, WFTaskActivityDefinition def, WFProcessInstance proc)
        {
            WFActivityInstance act = new WFActivityInstance();
            act.ActivityDefinition = def;
            act.ProcInst = proc;
            WFEvent evt = new WFEvent();
            evt.Application = app;
            evt.ProcInst = proc;
            evt.Activity = act;
            evt.StateTrack = WFStateTrack.CreateInstance(act);
            return evt;
        }

        [Fact]
        public void TimeoutDueAfterTheLongestWaitIsArmedInSteps()
        {
            List<int> waits = new List<int>();
            List<WaitOrTimerCallback> callbacks = new List<WaitOrTimerCallback>();
            Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
            // The second argument is the callback and the fourth the wait in milliseconds; the
            // answer returns null.
            answers["RegisterWaitForSingleObject"] = args =>
            {
                callbacks.Add((WaitOrTimerCallback)args[1]);
                waits.Add((int)args[3]);
                return null;
            };
            WFTaskActivityDefinition def = new WFTaskActivityDefinition();
            def.Name = "Approve";
            WFEvent evt = TaskEvent(FakeApplication.Create(answers), def, new WFProcessInstance());
            evt.StateTrack.DueDate = DateTime.Now.AddDays(30);

            ((IWFHandler)CreateInternal("WFTimeoutHandler")).Execute(evt);
            // The longest wait ends 5 days before the due date: the timer is armed again.
            callbacks[0](evt, true);

            // Thirty days is 2,592,000,000 ms, above int.MaxValue (about 24.8 days), so the first
            // wait is capped; the callback runs at once, so about 30 days still remain and the
            // second wait is capped as well.
            Assert.Equal(new[] { int.MaxValue, int.MaxValue }, waits.ToArray());
        }

        [Fact]
        public void SubDepartmentsOfTheInitiatorAreJoined()
        {
            Dictionary<string, string[]> members = new Dictionary<string, string[]>();
            members["sales"] = new[] { "ann", "bob" };
            members["support"] = new[] { "cid" };
            Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
            // Every department in the table is returned whatever the arguments are, and
            // GetDepartment below echoes the id as the name.
            answers["GetSubDepartments"] = args =>
            {
                ArrayList depts = new ArrayList();
                foreach (string id in members.Keys)
                {
                    WFDepartment dept = new WFDepartment();
                    dept.ID = id;
                    depts.Add(dept);
                }
                return depts;
            };
            answers["GetDepartment"] = args =>
            {
                WFDepartment dept = new WFDepartment();
                dept.ID = (string)args[0];
                dept.Name = (string)args[0];
                return dept;
            };
            answers["GetMemberInDepartment"] = args =>
            {
                ArrayList users = new ArrayList();
                foreach (string id in members[(string)args[0]])
                {
                    WFUser user = new WFUser();
                    user.ID = id;
                    user.Name = id;
                    users.Add(user);
                }
                return users;
            };
            WFParticipantDefinition rule = new WFParticipantDefinition();
            rule.AddParticipant("Sub-departments", "", "false");
            rule.Participants[0].Type = ParticipantType.SubDepartForInitiator;
            WFTaskActivityDefinition def = new WFTaskActivityDefinition();
            def.Name = "Approve";
            WFProcessInstance proc = new WFProcessInstance();
            proc.Departmentid = "head office";
            WFEvent evt = TaskEvent(FakeApplication.Create(answers), def, proc);

            object handler = CreateInternal("ParticipantHandler", evt);
            // GetParticipants is reached by reflection on the handler built by name; it takes the
            // list of rules, and this single rule must give a single group.
            IList<WFParticipants> groups = (IList<WFParticipants>)handler.GetType().GetMethod("GetParticipants")
                .Invoke(handler, new object[] { new List<WFParticipantDefinition> { rule } });

            WFParticipants group = Assert.Single(groups);
            List<string> names = new List<string>();
            foreach (WFParticipant user in group.Users)
                names.Add(user.Userid + "@" + user.Departmentid);
            // Sorted because the order of departments and users is not checked; each user must
            // carry its own sub-department id, not the initiator's head office.
            names.Sort();
            Assert.Equal(new[] { "ann@sales", "bob@sales", "cid@support" }, names.ToArray());
        }
    }
}
