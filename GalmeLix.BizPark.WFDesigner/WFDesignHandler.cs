/*
 * Runs a workflow designer on top of a Visio drawing control and keeps a WFProcessHandler model in
 * step with the shapes on its page. BindVisioVariables copies the control's application,
 * documents, document, first page and window into the inherited ShapeSheet fields, and every later
 * Visio call goes through those fields. The selection and delete handlers map each shape to a
 * connector or activity in the model by the shape's NameU, and show the result in a property grid
 * docked in a Visio window. Saving serializes the whole model into a user cell of the document
 * sheet before SaveAs, and opening reads that same cell back, so a drawing file carries its own
 * model.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Visio;
using AxMicrosoft.Office.Interop.VisOcx;
using GalmeLix.BizPark.Basic;
using System.Drawing;
using Visio = Microsoft.Office.Interop.Visio;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// Handler for designing workflows
    /// </summary>
    [Serializable]
    public partial class WFDesignHandler : ShapeSheetHandler
    {
        /// <summary>
        /// These IDs serve both as window IDs for get_ItemFromID and as command codes for
        /// DoVisioCommand, so each one toggles the same window either way.
        /// </summary>
        private const short PanZoomWindowId = 1653;
        private const short SizePosWindowId = 1670;
        private const short StencilWindowId = 1669;
        private const short CustomPropertiesWindowId = 1658;

        /// <summary>
        /// The class is Serializable, so NonSerialized keeps the live control, window, grid and
        /// model references out of any serialized copy of the handler.
        /// </summary>
        [NonSerialized]
        private AxDrawingControl axControl;
        [NonSerialized]
        private string savefileName;
        [NonSerialized]
        private Window propertyWindow;
        [NonSerialized]
        private WFPropertyGrid propertyDlg;
        /// <summary>
        /// This is the model being edited: the grid shows it when nothing more specific is
        /// selected, DoSave writes it into the document, and new or open replaces it.
        /// </summary>
        [NonSerialized]
        private WFProcessHandler assgnHandler;

        public WFDesignHandler(AxDrawingControl axControl)
        {
            this.axControl = axControl;
            savefileName = string.Empty;
            this.propertyWindow = null;
            assgnHandler = new WFProcessHandler();
            // The binding, window setup and property window calls below all read the Visio fields,
            // so BindVisioVariables must run before them.
            AssemblyWatcher.Instance.LoadCustomAssembly();
            BindVisioVariables();
            RegisterVisioEvents();
            InitVisioWindowProperties();
            // This runs last because it needs both vsApplication and assgnHandler to be set.
            ShowPropertyWindow();
        }

        /// <summary>
        /// Bind visio variables using Visio OCX Control
        /// </summary>
        public void BindVisioVariables()
        {
            // With no control there is nothing to bind, so the method throws a plain Exception
            // with no message.
            if (this.axControl == null)
                throw new Exception();

            this.vsApplication = this.axControl.Window.Application;
            this.vsDocs = this.axControl.Window.Application.Documents;
            this.vsDoc = this.axControl.Document;
            // Visio collections are 1-based, so Pages[1] is the first page, and only that page is
            // tracked.
            this.vsPage = this.axControl.Document.Pages[1];
            this.vsWindow = this.axControl.Window;
        }

        /// <summary>
        /// Release all visio variables
        /// </summary>
        public void ReleaseVisioVarialbles()
        {
            // axControl is cleared as well and is set only in the constructor, so a later
            // BindVisioVariables call throws, and any method that uses these fields fails until a
            // new handler is built.
            this.vsApplication = null;
            this.vsDocs = null;
            this.vsDoc = null;
            this.vsPage = null;
            this.vsWindow = null;
            this.axControl = null;
        }

        /// <summary>
        /// Init visio window properties
        /// </summary>
        private void InitVisioWindowProperties()
        {
            // The empty catch swallows the first failure and skips every setting after it, so the
            // order of these lines decides which settings still apply.
            try
            {
                this.vsWindow.ShowRulers = 1;
                this.vsWindow.ShowPageOutline = true;
                this.vsWindow.ShowGrid = 1;
                // Windows[1] is the application's first window, and the anchored subwindows are
                // looked up in it by ID.
                this.vsApplication.Windows[1].Windows.get_ItemFromID(PanZoomWindowId).Visible = true;
                this.vsApplication.Windows[1].Windows.get_ItemFromID(SizePosWindowId).Visible = true;
                this.vsWindow.ShowGuides = 0;
                this.vsWindow.ShowPageTabs = false;
                this.vsWindow.ShowPageBreaks = 0;
                this.vsApplication.Windows[1].Windows.get_ItemFromID(StencilWindowId).Visible = false;
                this.vsApplication.Windows[1].Windows.get_ItemFromID(CustomPropertiesWindowId).Visible = false;
                this.vsWindow.Zoom = 1;

                // ToWin32 gives the colour as a Win32 COLORREF int, which is cast to the uint the
                // Visio setting expects.
                this.vsApplication.Settings.StencilBackgroundColor = (uint)ColorTranslator.ToWin32(Color.AliceBlue);
                this.vsApplication.Settings.StencilBackgroundColorGradient = (uint)ColorTranslator.ToWin32(Color.AliceBlue);
            }
            catch { }
        }

        /// <summary>
        /// Set Stencils
        /// </summary>
        public void SetStencils()
        {
            // Stencils are taken from a Stencils folder under the application path, and nothing
            // happens if that folder is missing.
            string stencilsPath = Path.Combine(WFConfiguration.Instance.ApplicationPath, "Stencils");
            if (!Directory.Exists(stencilsPath))
                return;

            DirectoryInfo dir = new DirectoryInfo(stencilsPath);
            foreach (FileInfo file in dir.GetFiles())
            {
                // The check ignores case, so "Flow.VSS" matches, but .vsx files in the folder are
                // not opened here.
                if (file.Name.ToLower().EndsWith(".vss"))
                    OpenStencil(file.FullName);
            }
        }

        #region Menu and ToolBar Handler

        /// <summary>
        /// Show property window
        /// </summary>
        public void ShowPropertyWindow()
        {
            try
            {
                // A new docked-right window is added on every call. In Windows.Add the sixth
                // argument is the width, so the pane is 250 wide.
                this.propertyWindow = this.vsApplication.ActiveWindow.Windows.Add
                    (System.Type.Missing, VisWindowStates.visWSDockedRight, System.Type.Missing, System.Type.Missing,
                    System.Type.Missing, 250, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

                // The grid is created once and bound to the current model, then reused in each new
                // window that later calls create.
                if (this.propertyDlg == null)
                {
                    this.propertyDlg = new WFPropertyGrid();
                    this.propertyDlg.SelectedObject = this.assgnHandler;
                }

                this.propertyDlg.ShowInWindow(this.propertyWindow);
                this.propertyWindow.Visible = true;
                this.propertyDlg.ExpandAllGridItems();
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Design Activity", exc.Message);
            }
        }

        /// <summary>
        /// Do new document
        /// </summary>
        public void DoNewDocument()
        {
            try
            {
                // The save prompt appears only when the page has shapes. If the user cancels the
                // file dialog inside DoSave, nothing is saved but the page is still cleared.
                if (this.vsPage.Shapes.Count > 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("Do you want to save current document?", "Note", System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DoSave();
                    }
                    // Selecting all and deleting the selection empties the page.
                    this.vsWindow.SelectAll();
                    this.vsWindow.Selection.Delete();
                }
                this.savefileName = string.Empty;
                // The grid is detached first so it never shows the discarded model while the new
                // one is built.
                this.propertyDlg.SelectedObject = null;
                this.assgnHandler = null;
                assgnHandler = new WFProcessHandler();
                this.propertyDlg.SelectedObject = this.assgnHandler;
                this.propertyDlg.ExpandAllGridItems();
                GC.Collect();
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("New Process", exc.Message);
            }
        }

        /// <summary>
        /// Do save process diagraph
        /// </summary>
        public void DoSave()
        {
            // Only the first save asks for a name. A cancelled dialog returns null and aborts the
            // save with savefileName left null.
            if (string.IsNullOrEmpty(this.savefileName))
            {
                this.savefileName = GetFileName();
                if (this.savefileName == null)
                    return;
            }
            try
            {
                // Each connector's OnTypeChange delegate points at this designer, so it is cleared
                // to keep the designer out of the serialized graph. OnSelectionChange attaches it
                // again when the connector is next selected.
                foreach (ConnectorActivity con in this.assgnHandler.Connectors.Values)
                {
                    con.OnTypeChange = null;
                }

                // The model is serialized to bytes, turned into a string, and stored in a user
                // cell of the document sheet, so SaveAs writes it inside the file. DoOpen reads
                // the same cell back.
                string str = ConvertActor.ToHex(BinarySerializeActor.Serialize(this.assgnHandler));
                this.UpdateUserCellString(this.vsDoc.DocumentSheet, SH_AssignUserCell.AssemblyName, str);
                this.vsDoc.SaveAs(this.savefileName);
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Save Diagraph", exc.Message);
            }
        }

        /// <summary>
        /// Do save as process diagraph
        /// </summary>
        public void DoSaveas()
        {
            // A name is always asked for here. A cancel leaves savefileName null, so the next
            // DoSave asks again because IsNullOrEmpty catches the null.
            this.savefileName = GetFileName();
            if (this.savefileName == null)
                return;

            try
            {
                foreach (ConnectorActivity con in this.assgnHandler.Connectors.Values)
                {
                    con.OnTypeChange = null;
                }

                string str = ConvertActor.ToHex(BinarySerializeActor.Serialize(this.assgnHandler));
                this.UpdateUserCellString(this.vsDoc.DocumentSheet, SH_AssignUserCell.AssemblyName, str);
                this.vsDoc.SaveAs(this.savefileName);
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Save Diagraph", exc.Message);
            }
        }

        /// <summary>
        /// Do open file
        /// </summary>
        public void DoOpen()
        {
            OpenFileDialog theDlg = new OpenFileDialog();
            theDlg.Filter = "WF Documents (*.vdx;*.vsd)|*.vdx;*.vsd|All Files (*.*)|*.*";
            if (theDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // OpenFile reloads the control and rebinds the fields, so vsDoc refers to the
                    // opened file before its cell is read.
                    OpenFile(theDlg.FileName);
                    // savefileName is set only after OpenFile succeeds, so a failed open keeps the
                    // previous save target.
                    this.savefileName = theDlg.FileName;
                    string hexstr = this.GetUserCellString(this.vsDoc.DocumentSheet, SH_AssignUserCell.AssemblyName);
                    byte[] binData = ConvertActor.FromHex(hexstr);
                    this.propertyDlg.SelectedObject = null;
                    this.assgnHandler = null;
                    // Deserialize returns null when the cell holds something other than a
                    // WFProcessHandler. If an exception is thrown before this point, the previous
                    // model remains in assgnHandler.
                    this.assgnHandler = DocumentBinder.DeSerialize(binData) as WFProcessHandler;

                }
                catch (Exception exc)
                {
                    ExceptionDialog.Show("Open Diagraph", exc.Message);
                }
                // After a failed or empty read, a fresh model is used, so the grid always has an
                // object to show.
                if (this.assgnHandler == null)
                    this.assgnHandler = new WFProcessHandler();
                this.propertyDlg.SelectedObject = this.assgnHandler;
                this.propertyDlg.ExpandAllGridItems();
                GC.Collect();
            }
        }

        /// <summary>
        /// Do open file
        /// </summary>
        public void DoOpen(string path)
        {
            try
            {
                // This works like the dialog-driven overload but takes the path from the caller
                // and has the same fallback to a fresh model.
                OpenFile(path);
                this.savefileName = path;
                string hexstr = this.GetUserCellString(this.vsDoc.DocumentSheet, SH_AssignUserCell.AssemblyName);
                byte[] binData = ConvertActor.FromHex(hexstr);
                this.propertyDlg.SelectedObject = null;
                this.assgnHandler = null;
                this.assgnHandler = DocumentBinder.DeSerialize(binData) as WFProcessHandler;

            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Open Diagraph", exc.Message);
            }
            if (this.assgnHandler == null)
                this.assgnHandler = new WFProcessHandler();
            this.propertyDlg.SelectedObject = this.assgnHandler;
            this.propertyDlg.ExpandAllGridItems();
            GC.Collect();
        }

        /// <summary>
        /// Open custom stencil
        /// </summary>
        public void OpenCustomStencil()
        {
            OpenFileDialog theDlg = new OpenFileDialog();
            theDlg.Filter = "WF Documents (*.vss;*.vsx)|*.vss;*.vsx|All Files (*.*)|*.*";
            theDlg.InitialDirectory = Path.Combine(WFConfiguration.Instance.ApplicationPath, "Stencils");
            if (theDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // SafeFileName is the bare file name, and combining it with the Stencils folder
                // gives the place a copy would go. For example, "Flow.vss" becomes
                // Stencils\Flow.vss.
                string name = theDlg.SafeFileName;
                string path = Path.Combine(WFConfiguration.Instance.ApplicationPath, "Stencils");
                name = Path.Combine(path, name);
                // If a file with that name is already in Stencils, nothing is copied and the file
                // the user picked is opened instead.
                if (File.Exists(name))
                {
                    OpenStencil(theDlg.FileName);
                    return;
                }

                try
                {
                    // File.Copy is called without overwrite, and the copy in Stencils is what
                    // SetStencils finds on later runs. If the copy fails, the picked file is
                    // opened where it is.
                    File.Copy(theDlg.FileName, name);
                    OpenStencil(name);
                }
                catch
                {
                    OpenStencil(theDlg.FileName);
                }
            }
        }

        //Toolbar handler

        public void DoPublish()
        {
            try
            {
                // A non-empty string from PublishXml is treated as success and an empty one as a
                // validation failure. Exceptions are reported separately.
                if (this.assgnHandler.PublishXml(this.vsWindow, this.vsPage) != string.Empty)
                    System.Windows.Forms.MessageBox.Show("Design Process is validated and saved successfully",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    System.Windows.Forms.MessageBox.Show("Design Process is not saved because of Validation failure",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Publish Xml", exc.Message);
            }
        }

        /// <summary>
        /// Switches Visio to its connector tool through the UI command, so shapes drawn next are
        /// connectors.
        /// </summary>
        public void DoLink()
        {
            DoVisioCommand((short)VisUICmds.visCmdDRConnectorTool);
        }

        /// <summary>
        /// Switches back to the pointer tool for selecting and moving shapes.
        /// </summary>
        public void DoPoint()
        {
            DoVisioCommand((short)VisUICmds.visCmdDRPointerTool);
        }

        /// <summary>
        /// Sends the stencil window ID as a command, which toggles that window.
        /// </summary>
        public void DoStenticWindow()
        {
            DoVisioCommand(StencilWindowId);
        }

        /// <summary>
        /// true shows the rulers (1) and false hides them (0).
        /// </summary>
        public void DoStaff(bool flag)
        {
            if (!flag)
                this.vsWindow.ShowRulers = 0;
            else
                this.vsWindow.ShowRulers = 1;
        }

        /// <summary>
        /// true shows the grid (1) and false hides it (0).
        /// </summary>
        public void DoGrid(bool flag)
        {
            if (!flag)
                this.vsWindow.ShowGrid = 0;
            else
                this.vsWindow.ShowGrid = 1;
        }

        public void DoPanZoom()
        {
            DoVisioCommand(PanZoomWindowId);
        }

        public void DoSizePos()
        {
            DoVisioCommand(SizePosWindowId);
        }

        public void DoPropertiesWindow()
        {
            // A window that exists but is hidden goes through ShowPropertyWindow, which adds a
            // fresh window and reuses the grid.
            if (this.propertyWindow != null && this.propertyWindow.Visible)
            {
                // A closed window can't be asked again; the next toggle opens a new one.
                this.propertyWindow.Close();
                this.propertyWindow = null;
            }
            else
                ShowPropertyWindow();
        }

        #endregion

        #region Tools

        public void ExportXml()
        {
            try
            {
                SaveFileDialog theDlg = new SaveFileDialog();
                theDlg.OverwritePrompt = true;
                theDlg.DefaultExt = ".xml";
                theDlg.Filter = "XML Designer (*.xml)|*.xml|All Files (*.*)|*.*";
                if (theDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Two files are written from the same dialog: the process XML, and the graphic
                    // XML with ".gh" appended. For example, "flow.xml" also produces
                    // "flow.xml.gh".
                    string str = this.assgnHandler.ExportXml(this.vsWindow, this.vsPage);
                    XmlDocument doc = new XmlDocument();
                    // LoadXml throws on text that isn't well-formed, and the catch reports it. If
                    // only the graphic XML fails, the first file has already been saved.
                    doc.LoadXml(str);
                    doc.Save(theDlg.FileName);
                    //Save graphic info
                    str = this.assgnHandler.ExportGraphicXml(this.vsWindow, this.vsPage);
                    doc.LoadXml(str);
                    doc.Save(theDlg.FileName + ".gh");
                }
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show("Design Activity", exc.Message);
            }
        }

        public void DoServerset()
        {
            // The dialog is modal, so the designer waits until it closes.
            ServiceUrlDlg setDlg = new ServiceUrlDlg();
            setDlg.ShowDialog();
        }

        /// <summary>
        /// Do serialize designing activity to database
        /// </summary>
        public void DoSerialize()
        {
            // Only the first selected shape is stored, even when several are selected.
            if (vsWindow.Selection.Count >= 1)
            {
                try
                {
                    Shape theShape = vsWindow.Selection[1];
                    IWFActivityDefinition def = assgnHandler.FindActivityByName(theShape.NameU);
                    if (def != null)
                    {
                        // Process is cleared so the definition is serialized without its owning
                        // model, and it is restored right after.
                        def.Process = null;
                        byte[] defBinData = BinarySerializeActor.Serialize(def);
                        def.Process = assgnHandler;
                        string hexstr = ConvertActor.ToHex(defBinData);
                        // Marking the shape "Reference" and storing the string in its CLRType cell
                        // lets OnSelectionChange rebuild the definition from these cells when the
                        // shape's name is not yet in the model.
                        UpdateUserCellString(theShape, SH_ActiveUserCell.ActTypeName, "Reference");
                        UpdateUserCellString(theShape, SH_ActiveUserCell.CLRType, hexstr);
                        System.Windows.Forms.MessageBox.Show(string.Format("Activity {0} has been saved to database Successfully",def.Name), "Note");
                    }
                }
                catch (Exception exc)
                {
                    ExceptionDialog.Show("Database Serialize", exc.Message);
                }
            }
        }

        /// <summary>
        /// Show is modeless, so each call opens another dialog alongside the designer.
        /// </summary>
        public void ShowVaribaleDlg()
        {
            GlobalVariableDlg theDlg = new GlobalVariableDlg();
            theDlg.Show();
        }

        #endregion

        #region  Visio Events Handler

        private void OnWindow_Selection(Visio.Shape shape)
        {
            // A custom-activity shape with no AssemblyName cell is asked for an assembly and
            // class. A cancel deletes the shape. The stored cells are read later when
            // OnSelectionChange builds the activity.
            string typeName = GetUserCellString(shape, SH_ActiveUserCell.ActTypeName);
            if (string.Compare(typeName, "System.CustomActivity", true) == 0
                && !IsUserCellExists(shape, SH_ActiveUserCell.AssemblyName))
            {
                CustomActivityDlg customDlg = new CustomActivityDlg();
                if (customDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    UpdateUserCellString(shape, SH_ActiveUserCell.AssemblyName, customDlg.AssemblyName);
                    UpdateUserCellString(shape, SH_ActiveUserCell.CLRType, customDlg.ClassName);
                }
                else
                {
                    shape.Delete();
                }
            }
        }

        /// <summary>
        /// Maps the single selected shape to a model object for the grid. With zero or several
        /// shapes selected, selObj stays null and the grid falls back to the process model.
        /// </summary>
        private void OnSelectionChange(Visio.Window win)
        {
            object selObj = null;
            if (win.Selection.Count == 1)
            {
                Visio.Shape shape = win.Selection[1];
                //
                //Connector routine
                //
                if (string.Compare(GetShapeBaseName(shape), "Connector", true) == 0)
                {
                    string fromActivity = string.Empty;
                    string toActivity = string.Empty;
                    // FindVisioConnector fills in the names of the activities at both ends. A null
                    // result means the connector is not glued, and the grid then shows the
                    // process.
                    Connect conn = FindVisioConnector(shape, ref fromActivity, ref toActivity);

                    if (conn != null)
                    {
                        // An existing connector gets its endpoints refreshed, so a connector that
                        // was re-glued stays in step with the drawing.
                        ConnectorActivity con = this.assgnHandler.FindConnectorByName(shape.NameU);
                        if (con == null)
                            con = this.assgnHandler.AddConnector(shape.NameU, fromActivity, toActivity);
                        else
                        {
                            //Update connect status
                            con.FromActivity = fromActivity;
                            con.ToActivity = toActivity;
                        }

                        // The null check attaches the handler only once per connector, and it
                        // restores the handler after DoSave has cleared it.
                        if (con != null && con.OnTypeChange == null)
                            con.OnTypeChange = new EventHandler(this.OnConnectorType_Change);
                        selObj = con;
                    }
                }
                else
                {
                    //Do type auto detect
                    IWFActivityDefinition def = null;
                    // A shape with no type cell reuses an activity that is already in the model.
                    // Otherwise the user picks a type, and a cancel deletes the shape and returns
                    // without touching the grid.
                    string typeName = GetUserCellString(shape, SH_ActiveUserCell.ActTypeName);
                    //
                    //If user has nod drop a type in, this will bring out a dialog for selecting one of activity types.
                    //
                    if (string.IsNullOrEmpty(typeName))
                    {
                        def = this.assgnHandler.FindActivityByName(shape.NameU);
                        if (def == null)
                        {
                            ActivityType actType = new ActivityType();
                            if (actType.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                typeName = actType.actType;
                            else
                            {
                                shape.Delete();
                                return;
                            }
                        }
                    }
                    //
                    //Get the right activity object
                    //
                    try
                    {
                        // Custom shapes are built from the assembly and class cells set in
                        // OnWindow_Selection, but only when the model does not already hold the
                        // name.
                        if (string.Compare(typeName, "System.CustomActivity", true) == 0)
                        {
                            def = this.assgnHandler.FindActivityByName(shape.NameU);
                            if (def == null)
                            {
                                //Construct a custom activity
                                string strAssembly = WFConfiguration.Instance.ApplicationPath + @"\Assembly\" + 
                                    GetUserCellString(shape, SH_ActiveUserCell.AssemblyName);
                                string strType = GetUserCellString(shape, SH_ActiveUserCell.CLRType);
                                def = this.assgnHandler.CreateCustomActivity(shape.NameU, strAssembly, strType);
                            }
                        }
                        else if (string.Compare(typeName, "Reference", true) == 0)
                        {
                            // A Reference shape is rebuilt from the string in its CLRType cell,
                            // renamed to the shape's NameU, tied to this model and added. A cell
                            // that does not deserialize to a definition makes def null, so
                            // def.Name throws, and the catch deletes the shape.
                            def = this.assgnHandler.FindActivityByName(shape.NameU);
                            if (def == null)
                            {
                                byte[] binData = ConvertActor.FromHex(
                                    GetUserCellString(shape, SH_ActiveUserCell.CLRType));
                                def = DocumentBinder.DeSerialize(binData) as IWFActivityDefinition;
                                def.Name = shape.NameU;
                                def.Process = this.assgnHandler;

                                this.assgnHandler.AddActivity(def);
                            }
                        }
                        else
                        {
                            if (def == null)
                            {
                                bool isCreated = false;
                                def = this.assgnHandler.FindOrAddActivityByName(shape.NameU, typeName, out isCreated);
                            }
                        }

                        if (def != null)
                        {
                            // The shape's text becomes the display name, and an empty text falls
                            // back to the activity's Name.
                            def.DisplayName = shape.Text;
                            if (string.IsNullOrEmpty(def.DisplayName))
                                def.DisplayName = def.Name;
                            selObj = def;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any failure to build the activity removes its shape. selObj is still
                        // null at that point, so the grid then shows the process.
                        ExceptionDialog.Show("Design Activity", exc.Message);
                        shape.Delete();
                    }
                }
            }

            if (selObj == null)
                selObj = this.assgnHandler;
            //
            //Do show
            //
            this.propertyDlg.SelectedObject = selObj;
            this.propertyDlg.ExpandAllGridItems();
        }

        /// <summary>
        /// Raised by a ConnectorActivity when its type changes in the grid, and writes that type
        /// back to the drawing.
        /// </summary>
        private void OnConnectorType_Change(object sender, EventArgs args)
        {
            ConnectorActivity con = sender as ConnectorActivity;
            if (con == null)
                return;
            //
            //Update the Connector Flowtype to  visio
            //
            Shape theShape = this.vsWindow.Selection[1];
            // ExceptionFlow writes ExceptionValue and labels the line "Exception". Every other
            // type writes NormalValue and clears the label.
            switch (con.Type)
            {
                case ConnectorType.ExceptionFlow:
                    {
                        UpdateCellValue(theShape, SH_ConnectorUserCell.ConnType, SH_ConnectorUserCell.ExceptionValue);
                        theShape.Text = "Exception";
                    }
                    break;
                default:
                    {
                        UpdateCellValue(theShape, SH_ConnectorUserCell.ConnType, SH_ConnectorUserCell.NormalValue);
                        theShape.Text = string.Empty;
                    }
                    break;
            }

            // The handler is moved from the old connector to the rebuilt one, and the grid
            // switches to it, so later edits are raised by the object the model now holds.
            con.OnTypeChange = null;
            ConnectorActivity rebuilt = this.assgnHandler.RebuildConnector(con);
            rebuilt.OnTypeChange = new EventHandler(this.OnConnectorType_Change);

            this.propertyDlg.SelectedObject = rebuilt;
        }

        /// <summary>
        /// Object BeforeDelete event handler
        /// </summary>
        private void OnWindow_BeforeShapeDelete(Visio.Window win)
        {
            // Enumerable.Range(1, Count) gives the 1-based indexes Visio expects. Three selected
            // shapes give 1, 2 and 3, and an empty selection gives no iterations.
            foreach (int i in Enumerable.Range(1, win.Selection.Count))
            {
                Visio.Shape theShape = win.Selection[i];
                // Each deleted shape is removed from the model under its NameU, as a connector or
                // an activity depending on its base name.
                if (string.Compare(GetShapeBaseName(theShape), "Connector", true) == 0)
                    this.assgnHandler.RemoveConnector(theShape.NameU);
                else
                    this.assgnHandler.RemoveActivity(theShape.NameU);
            }
        }

        #endregion

        #region Assistant Methods

        public void OpenStencil(string path)
        {
            // The read-only and docked flags are combined with OR and narrowed to short, which is
            // the form OpenEx takes.
            this.vsApplication.Documents.OpenEx(path, (short)(Visio.VisOpenSaveArgs.visOpenRO | Visio.VisOpenSaveArgs.visOpenDocked));
        }

        private void DoVisioCommand(short cmd)
        {
            this.vsApplication.DoCmd(cmd);
        }

        /// <summary>
        /// Open assignment file
        /// </summary>
        /// <param name="path"></param>
        public void OpenFile(string path)
        {
            // Src is emptied and then set to the new path. Because the control's Document and
            // Window then refer to the loaded file, the fields are bound again.
            this.axControl.Src = string.Empty;
            this.axControl.Src = path;
            BindVisioVariables();
        }

        /// <summary>
        /// Show file dialog selecting a file name
        /// </summary>
        /// <returns>File name</returns>
        private string GetFileName()
        {
            // The default .vdx extension is added when the user types a name without one. A cancel
            // returns null, which every caller checks before saving.
            SaveFileDialog theDlg = new SaveFileDialog();
            theDlg.OverwritePrompt = true;
            theDlg.DefaultExt = ".vdx";
            theDlg.Filter = "WF Documents (*.vdx;*.vsd)|*.vdx;*.vsd|All Files (*.*)|*.*";
            if (theDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return theDlg.FileName;

            return null;
        }

        #endregion
    }
}
