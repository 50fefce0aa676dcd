/*
 * Tests the settings form against a config file and a plugin folder in a temporary directory made
 * for each test. The constructor writes the config with the connection string encrypted. Run
 * builds the form on an STA thread with its configFile and pluginFolder fields moved into that
 * directory, and the body then works the form's controls and handlers by reflection. Answer,
 * driven by Run's timer, fills file dialogs with pick and presses their Open or OK button, or else
 * answers Yes. Setting reads values back from the file once the form is gone, so saves are checked
 * on disk.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Settings
{
    // Each test runs the form on its own UI thread. A timer there answers every dialog the form opens
    // (Yes/OK, or Open with the file in `pick`), and a hung thread fails the test after a minute.
    [Collection("Modal dialogs")]
    public class SettingsFormTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test has its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The file typed into open-file dialogs; it stays null unless a test sets it.
        /// </summary>
        private string pick;

        public SettingsFormTests()
        {
            Directory.CreateDirectory(dir);
            // The connection string is stored encrypted, so Open_LoadsTheStoredSettings shows that
            // the form decrypts it.
            File.WriteAllText(Path.Combine(dir, "GalmeLix.BizPark.Platform.exe.config"),
                "<configuration><appSettings><add key=\"IsTrustClient\" value=\"False\" /><add key=\"ServiceName\" value=\"BizPark\" />" +
                "<add key=\"LogFolder\" value=\"/var/log/bizpark\" /><add key=\"Provider\" value=\"MySql\" /><add key=\"ConnectionString\" value=\"" +
                CryptActor.DESEncrypt("server=127.0.0.1;database=wf", "", "") + "\" /></appSettings></configuration>");
        }

        public void Dispose()
        {
            // Removes the folder, with the config and any plugin copies, after each test.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Open_LoadsTheStoredSettings()
        {
            Run(form =>
            {
                Assert.Equal("BizPark", Get<TextBox>(form, "tbServiceName").Text);
                Assert.Equal("/var/log/bizpark", Get<TextBox>(form, "textBoxLogPath").Text);
                Assert.Equal("MySql", Get<ComboBox>(form, "comboBoxProvider").SelectedValue);
                Assert.Equal("server=127.0.0.1;database=wf", Get<TextBox>(form, "tbConnectionString").Text);
                Assert.False(Get<CheckBox>(form, "checkBoxTrustClient").Checked);
            });
        }

        [Fact]
        public void Save_WritesTheServiceSettingsThatComeBackOnReopen()
        {
            Run(form =>
            {
                Get<TextBox>(form, "tbServiceName").Text = "Flow";
                Get<ComboBox>(form, "comboBoxProvider").SelectedValue = "Oracle";
                Get<TextBox>(form, "tbConnectionString").Text = "Data Source=orcl;User ID=wf;Password=pw";
                Get<TextBox>(form, "textBoxLogPath").Text = "/srv/logs";
                Call(form, "btnSetting_Click");
            });
            // Read from the file after the form's thread has ended.
            Assert.Equal("Oracle", Setting("Provider"));
            // Only that the stored connection string isn't plain text is checked.
            Assert.NotEqual("Data Source=orcl;User ID=wf;Password=pw", Setting("ConnectionString"));
            // A new form, so the values come from the file just written.
            Run(form =>
            {
                Assert.Equal("Flow", Get<TextBox>(form, "tbServiceName").Text);
                Assert.Equal("Oracle", Get<ComboBox>(form, "comboBoxProvider").SelectedValue);
                Assert.Equal("Data Source=orcl;User ID=wf;Password=pw", Get<TextBox>(form, "tbConnectionString").Text);
                Assert.Equal("/srv/logs", Get<TextBox>(form, "textBoxLogPath").Text);
            });
        }

        [Fact]
        public void ChoosingAProvider_ShowsItsConnectionStringTemplate()
        {
            Run(form =>
            {
                ComboBox provider = Get<ComboBox>(form, "comboBoxProvider");
                TextBox connection = Get<TextBox>(form, "tbConnectionString");
                // Each provider change replaces the connection string with that provider's
                // template.
                provider.SelectedValue = "Oracle";
                Assert.StartsWith("Data Source=实例名称", connection.Text);
                provider.SelectedValue = "SqlServer";
                Assert.StartsWith("Data Source=数据库地址;Database=", connection.Text);
                provider.SelectedValue = "MySql";
                Assert.StartsWith("server=数据库地址", connection.Text);
            });
        }

        [Fact]
        public void LogFolderBrowse_PutsTheChosenFolderInTheBox()
        {
            Run(form =>
            {
                // The timer answers the folder dialog with OK, which keeps this preset path.
                Get<FolderBrowserDialog>(form, "fbdLogPath").SelectedPath = dir;
                Call(form, "buttonLogPath_Click");
                Assert.Equal(dir, Get<TextBox>(form, "textBoxLogPath").Text);
            });
        }

        [Fact]
        public void IpCheckBox_IsSavedAtOnce()
        {
            Run(form =>
            {
                Get<CheckBox>(form, "checkBoxTrustClient").Checked = true;
                // Setting Checked raises no Click, so the handler is invoked as well.
                Call(form, "CheckBoxTrustClient_Click");
            });
            // Written without the save button's handler being run.
            Assert.Equal("True", Setting("IsTrustClient"));
        }

        [Fact]
        public void PluginList_ShowsTheDllsOfThePluginFolder()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Plugin"));
            // An empty file is enough, since the list shows file names.
            File.WriteAllText(Path.Combine(dir, "Plugin", "DBAction.dll"), "");
            Run(form => Assert.Equal(new[] { "DBAction.dll" }, Plugins(form)));
        }

        [Fact]
        public void Import_CopiesThePluginIntoThePluginFolder()
        {
            pick = Path.Combine(dir, "Action.dll");
            File.WriteAllText(pick, "plug-in");
            Run(form =>
            {
                // The open dialog this shows is answered with pick.
                Call(form, "buttonPluginNew_Click");
                Assert.Equal(new[] { "Action.dll" }, Plugins(form));
            });
            Assert.Equal("plug-in", File.ReadAllText(Path.Combine(dir, "Plugin", "Action.dll")));
        }

        [Fact]
        public void Delete_RemovesTheImportedCopyAndKeepsTheOriginal()
        {
            pick = Path.Combine(dir, "Action.dll");
            File.WriteAllText(pick, "plug-in");
            Run(form =>
            {
                Call(form, "buttonPluginNew_Click");
                Get<ListBox>(form, "listBoxPlugins").SelectedValue = "Action.dll";
                Call(form, "buttonPluginDelete_Click");
                Assert.Empty(Plugins(form));
            });
            Assert.False(File.Exists(Path.Combine(dir, "Plugin", "Action.dll")));
            // The source picked for import is left in place.
            Assert.True(File.Exists(pick));
        }

        private void Run(Action<SettingsForm> body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // The timer is started before the form exists, so dialogs opened while the form
                // loads are answered too.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
                answer.Tick += delegate { Answer(); };
                answer.Start();
                SettingsForm form = new SettingsForm();
                try
                {
                    // The form's files are relative to the current folder: here they are in dir.
                    foreach (string name in new[] { "configFile", "pluginFolder" })
                        Field(name).SetValue(form, Path.Combine(dir, (string)Field(name).GetValue(form)));
                    // Show is not modal, so body runs right after, on this thread; any dialog it
                    // opens runs its own message loop, where the timer keeps ticking.
                    form.Show();
                    body(form);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                Field("_isSettingsChanged").SetValue(form, false); // closing after a save restarts the service
                form.Dispose();
                answer.Stop();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "a dialog stayed open");
            if (error != null)
                throw new Exception(error.Message, error);
        }

        private void Answer()
        {
            // Every form on this thread other than the settings form is taken as a dialog; ToArray
            // copies the list, since answering closes forms.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is SettingsForm) && !f.InvokeRequired).ToArray())
            {
                Control[] controls = All(dialog).ToArray();
                // An editable combo box is taken to be the file name box of a file dialog.
                ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (fileName != null)
                    fileName.Text = pick;
                Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open" || b.Text == "OK");
                // Clicking Open or OK accepts the dialog; a form with neither, such as a message
                // box, is answered Yes.
                if (button != null)
                    button.PerformClick();
                else
                    dialog.DialogResult = DialogResult.Yes;
            }
        }

        /// <summary>
        /// Walks the control tree depth first, each control before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        private string Setting(string key)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(dir, "GalmeLix.BizPark.Platform.exe.config"));
            // Returns the value attribute of the add element with this key.
            return config.SelectSingleNode("//appSettings/add[@key='" + key + "']/@value").Value;
        }

        private static string[] Plugins(SettingsForm form)
        {
            // The list's items are DictionaryEntry pairs whose keys are the listed file names.
            return Get<ListBox>(form, "listBoxPlugins").Items.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();
        }

        private static FieldInfo Field(string name)
        {
            return typeof(SettingsForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private static T Get<T>(SettingsForm form, string name)
        {
            return (T)Field(name).GetValue(form);
        }

        private static void Call(SettingsForm form, string handler)
        {
            // Handlers run with the form as sender and EventArgs.Empty.
            typeof(SettingsForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
