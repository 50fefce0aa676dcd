/*
 * Tests the process designer's file handling on real drawing controls. Drawing serializes an
 * object, hex-encodes it into a user cell of a new drawing's document sheet and saves the drawing
 * to a temporary file. DoOpen must read a process back from such a file and replace it with a new
 * one when the file holds any other object. The server setting dialog must refuse an empty port
 * and leave the config as it was. Both tests run their body through Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxMicrosoft.Office.Interop.VisOcx;
using GalmeLix.BizPark.Basic;
using GalmeLix.BizPark.DBAction;
using GalmeLix.BizPark.WFDesigner;
using Xunit;

namespace GalmeLix.BizPark.Tests.Designer
{
    // Mono's windowing keeps one stack of modal windows for all threads: these tests run alone.
    [CollectionDefinition("Modal dialogs", DisableParallelization = true)]
    public class ModalDialogs { }

    // Each test runs on its own UI thread, where a timer notes the title of every dialog shown and
    // closes it; a hung thread fails the test after a minute.
    [Collection("Modal dialogs")]
    public class WFDesignHandlerTests
    {
        /// <summary>
        /// Sheet adds nothing; it gives an instance through which ShapeSheetHandler's members are
        /// called.
        /// </summary>
        class Sheet : ShapeSheetHandler { }

        /// <summary>
        /// A drawing whose document sheet holds the given object, as DoSave writes the process there.
        /// </summary>
        static string Drawing(object cell)
        {
            AxDrawingControl control = new AxDrawingControl();
            new Sheet().UpdateUserCellString(control.Document.DocumentSheet, SH_AssignUserCell.AssemblyName, ConvertActor.ToHex(BinarySerializeActor.Serialize(cell)));
            string file = Path.GetTempFileName();
            control.Document.SaveAs(file);
            return file;
        }

        [Fact]
        public void DoOpen_ReadsTheSavedProcessAndRefusesAnyOtherObject()
        {
            WFProcessHandler process = new WFProcessHandler();
            process.Name = "Leave";
            process.AddActivity("Sheet.1", "Start");
            WFActivityDefinition general = (WFActivityDefinition)process.AddActivity("Sheet.2", "General");
            WFActionContainer action = new WFActionContainer("query", typeof(DBQuery).Assembly.FullName, typeof(DBQuery).FullName);
            ((DBQuery)action.Action).Parms.Add("${name}");
            ((DBQuery)action.Action).Maps.Add("town", DBNull.Value); // a cleared grid cell
            general.AddLoadAction(action);
            // other holds a Version, which is serializable but no process.
            string saved = Drawing(process), other = Drawing(new Version(1, 0));
            WFProcessHandler read = null, fresh = null;
            // assgnHandler is the handler's non-public field holding the process it opened.
            FieldInfo opened = typeof(WFDesignHandler).GetField("assgnHandler", BindingFlags.NonPublic | BindingFlags.Instance);

            List<string> shown = Run(dialogs =>
            {
                WFDesignHandler handler = new WFDesignHandler(new AxDrawingControl());
                // Titles recorded while the handler was built are dropped, so shown holds only the
                // dialogs of the two opens.
                dialogs.Clear();
                handler.DoOpen(saved);
                // read is taken before the second open replaces the field.
                read = (WFProcessHandler)opened.GetValue(handler);
                handler.DoOpen(other);
                fresh = (WFProcessHandler)opened.GetValue(handler);
            });
            File.Delete(saved);
            File.Delete(other);

            Assert.Equal("Leave", read.Name);
            DBQuery query = (DBQuery)((WFActionContainer)read.FindActivityByName("Sheet.2").LoadActions["query"]).Action;
            Assert.Equal("${name}", Assert.Single(query.Parms));
            Assert.Equal(DBNull.Value, query.Maps["town"]);
            Assert.Equal(new[] { "Open Diagraph" }, shown);
            // The fresh process has none of the saved one's activities.
            Assert.Null(fresh.FindActivityByName("Sheet.1"));
        }

        [Fact]
        public void ServerSettingRefusesAPortThatIsNoNumber()
        {
            // The dialog saves into the running program's config: here the test host's, put back after.
            string config = Application.ExecutablePath + ".config";
            byte[] kept = File.ReadAllBytes(config), after;
            List<string> shown;
            try
            {
                shown = Run(dialogs =>
                {
                    ServiceUrlDlg dialog = new ServiceUrlDlg();
                    BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
                    ((TextBox)typeof(ServiceUrlDlg).GetField("txtAsmxUrl", own).GetValue(dialog)).Text = "127.0.0.1";
                    ((TextBox)typeof(ServiceUrlDlg).GetField("txtWcfPort", own).GetValue(dialog)).Text = "";
                    // The click runs on the UI thread; any message it shows is answered by the
                    // timer.
                    typeof(ServiceUrlDlg).GetMethod("button1_Click", own).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    dialog.Dispose();
                });
            }
            finally
            {
                // after is taken before the restore, so the last assertion sees what the dialog
                // left; the file is written back only if it changed.
                after = File.ReadAllBytes(config);
                if (!after.SequenceEqual(kept))
                    File.WriteAllBytes(config, kept);
            }

            Assert.Equal(new[] { "设置" }, shown);
            Assert.Equal(kept, after);
        }

        private static List<string> Run(Action<List<string>> body)
        {
            List<string> shown = new List<string>();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // A Windows Forms timer ticks on this thread's message loop, which keeps pumping
                // while a modal dialog is open, so it can close dialogs the body is waiting on.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
                answer.Tick += delegate
                {
                    // Only modal forms with a handle on this thread are taken; ToArray copies
                    // them, since closing changes OpenForms.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.IsHandleCreated && !f.InvokeRequired).ToArray())
                    {
                        shown.Add(dialog.Text);
                        // Setting DialogResult on a modal form closes it.
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                answer.Start();
                try
                {
                    body(shown);
                }
                catch (Exception ex)
                {
                    // The exception is kept and rethrown on the test thread, wrapped so its stack
                    // is kept.
                    error = ex;
                }
                answer.Stop();
            });
            // A background thread can't keep the process alive if it hangs.
            thread.IsBackground = true;
            // The drawing ActiveX control and modal dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "a dialog stayed open");
            if (error != null)
                throw new Exception(error.Message, error);
            return shown;
        }
    }
}
