/*
 * Tests the database actions in two ways. DBCommand and DBQuery run against a temporary SQLite
 * file with a fake IWFContext, whose application and process are RealProxy proxies answering each
 * call through a function. The second test drives the query and command editor forms through their
 * non-public load and OK handlers, then checks what they write back into the action.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;
using GalmeLix.BizPark.DBAction;
using Xunit;

namespace GalmeLix.BizPark.Tests.DBAction
{
    public class DBActionTests
    {
        // Answers an interface's calls with the given function.
        class Fake : RealProxy
        {
            private readonly Func<IMethodCallMessage, object> answer;

            public Fake(Type type, Func<IMethodCallMessage, object> answer) : base(type) { this.answer = answer; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // The returned object is the call's return value; there are no out arguments,
                // hence null and 0.
                return new ReturnMessage(answer(call), null, 0, call.LogicalCallContext, call);
            }
        }

        // The engine's side of an action run: ParsePropertyValue looks ${name} up in Variables,
        // SetCustomAttribute stores into Stored, the process is "P1".
        class Context : IWFContext
        {
            public readonly Hashtable Variables = new Hashtable();
            public readonly Hashtable Stored = new Hashtable();

            /// <summary>
            /// Every get makes a new proxy, and all of that proxy's calls go to Answer.
            /// </summary>
            public IWFApplication Application { get { return (IWFApplication)new Fake(typeof(IWFApplication), Answer).GetTransparentProxy(); } }
            public IWFProcessInstance Process { get { return (IWFProcessInstance)new Fake(typeof(IWFProcessInstance), call => "P1").GetTransparentProxy(); } }
            public IWFActivityInstance Activity { get { return null; } }
            public WFEvent Event { get { return null; } }

            private object Answer(IMethodCallMessage call)
            {
                // Args[1] is the attribute name or the text to parse. For "${name}", the substring
                // from index 2 of length 7−3=4 gives "name", the key looked up in Variables.
                string value = call.Args[1] as string;
                if (call.MethodName == "SetCustomAttribute")
                    Stored[value] = call.Args[2];
                else if (call.MethodName == "ParsePropertyValue")
                    return value.StartsWith("${") ? Variables[value.Substring(2, value.Length - 3)] : value;
                // Every other call, SetCustomAttribute included, returns null.
                return null;
            }
        }

        [Fact]
        public void CommandAndQuery_TakeEventValuesAsParameters()
        {
            // SQLite is Mono's own provider and needs no server.
            string file = Path.GetTempFileName();
            string connection = "Data Source=" + file + ";Version=3";
            new DBFactory("Mono.Data.Sqlite", connection).ExecuteNonQuery("create table person(name text, city text)");
            Context context = new Context();
            // The apostrophe must survive the insert for the query's match on name to find the
            // row.
            context.Variables["name"] = "O'Brien";
            context.Variables["city"] = "Cork";
            DBCommand insert = new DBCommand { providerName = "Mono.Data.Sqlite", ConnectionString = connection };
            insert.SQL = "insert into person(name, city) values({0}, '{1}')"; // a value in quotes, as saved scripts have it
            insert.Parms.Add("${name}");
            insert.Parms.Add("${city}");
            DBQuery query = new DBQuery { providerName = "Mono.Data.Sqlite", ConnectionString = connection };
            query.SQL = "select city from person where name = {0}";
            query.Parms.Add("${name}");
            // Maps the query's city column to an attribute named town.
            query.Maps.Add("town", "city");

            // The insert runs first, so the query finds the row it added.
            insert.Execute(context);
            query.Execute(context);
            File.Delete(file);

            // The command stored a Count of 1, the one row inserted.
            Assert.Equal(1, context.Stored["Count"]);
            Assert.Equal("Cork", context.Stored["town"]);
        }

        [Fact]
        public void EditorsOk_KeepAnEmptyParameterCell()
        {
            DBQuery query = new DBQuery();
            query.Parms.Add("${a}");
            QuerySQLForm queryForm = new QuerySQLForm(query);
            Call(queryForm, "QuerySQLForm_Load");
            // An empty parameter row, which must stay as an empty string so that {1} keeps its
            // place.
            Grid(queryForm, "dgParms").Rows.Add();
            Grid(queryForm, "dgMaps").Rows.Add("town", "city");
            // An empty map row, which, unlike the empty parameter, is dropped.
            Grid(queryForm, "dgMaps").Rows.Add();
            Get<TextBox>(queryForm, "txtSQL").Text = "select city from person where name = {0} and city <> {1}";
            Call(queryForm, "btnOK_Click");

            DBCommand command = new DBCommand();
            CommandSQLForm commandForm = new CommandSQLForm(command);
            Call(commandForm, "CommandSQLForm_Load");
            // Here the empty row comes first, so "${b}" stays at index 1, which {1} in the SQL
            // refers to.
            Grid(commandForm, "dgParms").Rows.Add();
            Grid(commandForm, "dgParms").Rows.Add("${b}");
            Get<TextBox>(commandForm, "txtSQL").Text = "delete from person where name = {1}";
            Call(commandForm, "btnOK_Click");

            Assert.Equal(new[] { "${a}", "" }, query.Parms);
            Assert.Equal("city", Assert.Single(query.Maps.Values));
            Assert.Equal("select city from person where name = {0} and city <> {1}", query.SQL);
            Assert.Equal(new[] { "", "${b}" }, command.Parms);
            Assert.Equal("delete from person where name = {1}", command.SQL);
        }

        private static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static DataGridView Grid(Form form, string name)
        {
            return Get<DataGridView>(form, name);
        }

        /// <summary>
        /// Handlers run with the form as sender; the forms are never shown, so Load is invoked this
        /// way too.
        /// </summary>
        private static void Call(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
