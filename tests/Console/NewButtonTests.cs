/*
 * Checks that bnNew_Click on the group and duty list pages clears the ID, name and message of a
 * record left open in the panel, and keeps the panel visible. The page is only constructed, and
 * its controls are put into its fields by reflection.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;
using Xunit;

namespace GalmeLix.BizPark.Tests.Console
{
    // The list pages that edit one record in a panel: "new" must start an empty record,
    // even while the panel still holds a record opened for editing.
    public class NewButtonTests
    {
        /// <summary>
        /// Public is included so that a control field is found whatever its access level.
        /// </summary>
        private const BindingFlags Member = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Theory]
        [InlineData(typeof(global::Console.Organization.GroupList))]
        [InlineData(typeof(global::Console.Organization.DutyList))]
        public void New_AfterEdit_ClearsTheOpenRecord(Type pageType)
        {
            object page = Activator.CreateInstance(pageType);
            Panel pnView = Set(page, "pnView", new Panel { Visible = true });
            TextBox txtName = Set(page, "txtName", new TextBox { Text = "Sales" });
            Label lbID = Set(page, "lbID", new Label { Text = "0a1b2c" });
            // The message is filled too, to show that new clears it.
            Label lbMessage = Set(page, "lbMessage", new Label { Text = "保存成功。" });

            pageType.GetMethod("bnNew_Click", Member).Invoke(page, new object[] { null, EventArgs.Empty });

            Assert.True(pnView.Visible);
            Assert.Equal("", lbID.Text);
            Assert.Equal("", txtName.Text);
            Assert.Equal("", lbMessage.Text);
        }

        private static T Set<T>(object page, string name, T control)
        {
            page.GetType().GetField(name, Member).SetValue(page, control);
            return control;
        }
    }
}
