/*
 * Tests WFProcessHandler against a real drawing page. One test draws three shapes and three glued
 * connectors, exports twice and checks the follow, timeout and precursor links built from the
 * connectors, including after a connector is reglued and retyped. The other test saves a process
 * with a follow connector and a condition connector into a document sheet's user cell, then
 * reopens the file and deserializes it. It checks that names, activity types, connector ends and
 * the condition filter all come back.
 */
using System.IO;
using AxMicrosoft.Office.Interop.VisOcx;
using GalmeLix.BizPark.Basic;
using GalmeLix.BizPark.WFDesigner;
using Microsoft.Office.Interop.Visio;
using Xunit;

namespace GalmeLix.BizPark.Tests.Designer
{
    public class WFProcessHandlerTests
    {
        class Sheet : ShapeSheetHandler { }

        /// <summary>
        /// A rectangle serves as the connector; gluing its BeginX and EndX to the shapes' PinX
        /// cells ties its two ends to from and to.
        /// </summary>
        static Shape Connect(Page page, string name, Shape from, Shape to)
        {
            Shape line = page.DrawRectangle(0, 0, 1, 1);
            line.NameU = name;
            line.get_CellsU("BeginX").GlueTo(from.get_CellsU("PinX"));
            line.get_CellsU("EndX").GlueTo(to.get_CellsU("PinX"));
            return line;
        }

        /// <summary>
        /// The activity names match the Sheet.ID names that the first three shapes drawn on a new
        /// page get.
        /// </summary>
        static WFProcessHandler NewProcess()
        {
            WFProcessHandler process = new WFProcessHandler();
            process.Name = "Leave";
            process.AddActivity("Sheet.1", "Start");
            process.AddActivity("Sheet.2", "Invoke");
            process.AddActivity("Sheet.3", "General");
            return process;
        }

        /// <summary>
        /// An end activity can't be made here (its constructor reads a hidden string), so the export
        /// stops in Validate, after the links are built from the connectors.
        /// </summary>
        static void Export(WFProcessHandler process, Page page)
        {
            Assert.Equal("There is no EndActivity", Assert.Throws<System.Exception>(() => process.ExportXml(null, page)).Message);
        }

        [Fact]
        public void ExportBuildsFollowAndTimeoutLinksFromTheGluedConnectors()
        {
            // The drawing's page collection starts at 1.
            Page page = new AxDrawingControl().Document.Pages[1];
            Shape start = page.DrawRectangle(0, 0, 1, 1), invoke = page.DrawRectangle(2, 0, 3, 1), end = page.DrawRectangle(4, 0, 5, 1);
            Connect(page, "Connector.4", start, invoke);
            Connect(page, "Connector.5", invoke, end);
            // Connector.6 first links start straight to end.
            Shape late = Connect(page, "Connector.6", start, end);
            WFProcessHandler process = NewProcess();
            // The first export links start to end through Connector.6.
            Export(process, page);
            // A connector redrawn from another activity and given the timeout type: its old link goes.
            late.get_CellsU("BeginX").GlueTo(invoke.get_CellsU("PinX"));
            process.FindConnectorByName("Connector.6").Type = ConnectorType.TIMEOUT;

            Export(process, page);

            // Only Sheet.2 follows start now: the start-to-end link is gone.
            Assert.Equal("Sheet.2", Assert.Single(((IWFFollowable)process.StartActivity).FollowActivities).Name);
            IWFActivityDefinition middle = process.FindActivityByName("Sheet.2");
            Assert.Equal("Sheet.3", Assert.Single(((IWFFollowable)middle).FollowActivities).Name);
            Assert.Equal("Sheet.3", Assert.Single(((IWFTimeoutable)middle).TimeoutActivities).Name);
            // Sheet.3 gets two connectors from Sheet.2, yet it has a single precursor.
            Assert.Equal("Sheet.2", Assert.Single(((IWFPrecurseable)process.FindActivityByName("Sheet.3")).PrecurseActivities).Name);
        }

        [Fact]
        public void ProcessSavedIntoTheDocumentSheetOpensAgain()
        {
            WFProcessHandler process = NewProcess();
            process.AddConnector("Connector.4", "Sheet.1", "Sheet.2").OnTypeChange = delegate { };
            ConnectorActivity condition = process.AddConnector("Connector.5", "Sheet.2", "Sheet.3");
            condition.Type = ConnectorType.CONDITION;
            ((ConditionConnectorActivity)process.RebuildConnector(condition)).Warder.Filter.Add(new WFFilter { Value = "3" });
            AxDrawingControl control = new AxDrawingControl();
            Sheet sheet = new Sheet();
            string file = Path.GetTempFileName();

            // As WFDesignHandler.DoSave and DoOpen do.
            foreach (ConnectorActivity con in process.Connectors.Values)
                con.OnTypeChange = null;
            // The process is serialized, hex-encoded and stored in the document sheet, then saved
            // to the file.
            sheet.UpdateUserCellString(control.Document.DocumentSheet, SH_AssignUserCell.AssemblyName, ConvertActor.ToHex(BinarySerializeActor.Serialize(process)));
            control.Document.SaveAs(file);
            // Clearing Src and setting it to the file reloads the drawing from disk, so the read
            // comes from the saved copy.
            control.Src = string.Empty;
            control.Src = file;
            string hex = sheet.GetUserCellString(control.Document.DocumentSheet, SH_AssignUserCell.AssemblyName);
            // as gives null for any other type, which the name check below would fail on.
            WFProcessHandler read = BinarySerializeActor.DeSerialize(ConvertActor.FromHex(hex)) as WFProcessHandler;
            File.Delete(file);

            Assert.Equal("Leave", read.Name);
            // The activity's back reference to its process points at the read copy.
            Assert.Same(read, read.FindActivityByName("Sheet.2").Process);
            Assert.IsType<InvokeActivity>(read.FindActivityByName("Sheet.2"));
            ConnectorActivity follow = read.FindConnectorByName("Connector.4");
            Assert.Equal("Sheet.1", follow.FromActivity);
            Assert.Equal("Sheet.2", follow.ToActivity);
            Assert.Equal("3", Assert.Single(Assert.IsType<ConditionConnectorActivity>(read.FindConnectorByName("Connector.5")).Warder.Filter).Value);
        }
    }
}
