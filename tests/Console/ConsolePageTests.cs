/*
 * Runs two groups of checks on the web console. For each listed page, bngo_Click is driven by
 * reflection on a bare page instance, with the page box and grid put in by hand, and must leave a
 * non-numeric page box at page 1. CookieManager's user ID and name are written and read through a
 * proxy to a Run object living in a separate ASP.NET application domain. Those checks show that a
 * value reads back only under the name it was written with, and that a missing cookie reads as
 * null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Console
{
    public class PageBoxTests
    {
        // Text that is no page number keeps the box at the current page (page 1 of a grid with no
        // data).
        [Theory]
        [InlineData(typeof(global::Console.Organization.ManageUsers))]
        [InlineData(typeof(global::Console.Organization.ProxyList))]
        [InlineData(typeof(global::Console.Organization.DutyList))]
        [InlineData(typeof(global::Console.Organization.RoleList))]
        [InlineData(typeof(global::Console.Process.Member))]
        [InlineData(typeof(global::Console.Process.MyTopProcess))]
        [InlineData(typeof(global::Console.Process.ProcessInst))]
        [InlineData(typeof(global::Console.Process.AllProcessInst))]
        [InlineData(typeof(global::Console.Work.ParticProcess))]
        [InlineData(typeof(global::Console.Work.LoginLog))]
        [InlineData(typeof(global::Console.Organization.GroupList))]
        [InlineData(typeof(global::Console.Organization.UsersinDuty))]
        [InlineData(typeof(global::Console.Process.Task))]
        [InlineData(typeof(global::Console.Process.Activities))]
        public void GoToPageWithTextKeepsTheCurrentPage(Type pageType)
        {
            // The page is only constructed, never run through its lifecycle, so its controls are
            // not created; the two the handler uses are set into its non-public fields.
            Page page = (Page)Activator.CreateInstance(pageType);
            HtmlInputText box = new HtmlInputText();
            box.Value = "x";
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            pageType.GetField("txtPage", flags).SetValue(page, box);
            pageType.GetField("gvList", flags).SetValue(page, new GridView());

            // The sender is null, and ImageClickEventArgs fits a handler written for an image
            // button click.
            pageType.GetMethod("bngo_Click", flags).Invoke(page, new object[] { null, new ImageClickEventArgs(0, 0) });

            Assert.Equal("1", box.Value);
        }
    }

    public class CookieManagerTests
    {
        // Mono's System.Web reads the cookie and machine key settings only in a web application's
        // domain: the cookies are written and read in one made over the tests' folder, whose bin\
        // holds this assembly.
        public class Run : MarshalByRefObject
        {
            private static HttpContext NewContext()
            {
                return new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            }

            public string[] Write(string userID, string userName)
            {
                // A fresh context for every call, so cookies from an earlier call don't reach this
                // one.
                HttpContext.Current = NewContext();
                CookieManager.UserID = userID;
                CookieManager.UserName = userName;
                HttpCookieCollection cookies = HttpContext.Current.Response.Cookies;
                return new string[] { cookies["WF_UserID"].Value, cookies["WF_UserName"].Value };
            }

            public string ReadUserID(string cookieValue)
            {
                HttpContext.Current = NewContext();
                // A null value leaves the request with no WF_UserID cookie at all.
                if (cookieValue != null)
                    HttpContext.Current.Request.Cookies.Add(new HttpCookie("WF_UserID", cookieValue));
                return CookieManager.UserID;
            }
        }

        /// <summary>
        /// Lazy builds the application domain once, on first use, and both tests share it. The
        /// folder given is the parent of the base directory: any trailing separator is trimmed
        /// first so that GetDirectoryName drops the bin folder rather than returning it.
        /// </summary>
        private static readonly Lazy<Run> run = new Lazy<Run>(() => (Run)ApplicationHost.CreateApplicationHost(
            typeof(Run), "/", Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'))));

        [Fact]
        public void ReadsOnlyTheValueItWroteUnderTheSameName()
        {
            string[] written = run.Value.Write("u1", "u2");

            Assert.Equal("u1", run.Value.ReadUserID(written[0]));
            // The user name's cookie value, placed under the user ID's name, must not read as a
            // user ID.
            Assert.Null(run.Value.ReadUserID(written[1]));
            Assert.Null(run.Value.ReadUserID(CryptActor.DESEncrypt("u2", "", "")));
        }

        [Fact]
        public void MissingCookieReadsAsNull()
        {
            Assert.Null(run.Value.ReadUserID(null));
        }
    }
}
