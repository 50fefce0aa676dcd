/*
 * Keeps a workflow process model in step with a Visio drawing and turns it into XML for export or
 * publishing. Connector shapes on the page are read into a name-keyed table of connector objects,
 * which then drives a rebuild of every activity's predecessor, follower, timeout and warder links.
 * Export and publish both run the rebuild and Validate before serializing the model under the root
 * "WFDefine". The graphic side records the page bounds of each activity shape plus a JPEG snapshot
 * of the whole window selection, serialized under "WFGraphic". Read-only string properties
 * summarise counts for the property grid, where attached editors do the actual editing.
 */
using GalmeLix.BizPark.Basic;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Reflection;

using Microsoft.Office.Interop.Visio;
using System.IO;
using System.Collections.Generic;

namespace GalmeLix.BizPark.WFDesigner
{
    [Serializable]
    public class WFProcessHandler : WFProcessDefinition
    {
        /// <summary>
        /// Starts with an empty connector table and an empty Owner, so lookups and rebuilds work
        /// before any connector is added.
        /// </summary>
        public WFProcessHandler()
        {
            ConnectorList = new Hashtable();
            Owner = string.Empty;
        }
        /// <summary>
        /// Maps a connector shape's full Visio universal name (for example "Connector.5") to its
        /// ConnectorActivity, and is the only source Rebuid uses for links.
        /// </summary>
        private Hashtable ConnectorList;

        public IWFActivityDefinition FindOrAddActivityByName(string activityName, string Token, out bool isNew)
        {
            isNew = false;
            // Returns null without searching or adding when Constants.Version differs from the
            // value StringResolver resolves, so callers must handle a null activity with isNew
            // false.
            if (Constants.Version != StringResolver.ResolveString(-298595361)) return null;

            IWFActivityDefinition activity = this.FindActivityByName(activityName);
            if (activity == null)
            {
                // The activity factory decides the concrete activity type from Token; isNew is set
                // even if the factory returns null.
                activity = this.AddActivity(activityName, Token);
                isNew = true;
            }
            return activity;
        }

        public IWFActivityDefinition AddActivity(string activityName,string Token)
        {
            ActivityFactory activityFactory = new ActivityFactory(this);
            IWFActivityDefinition activity = activityFactory.CreateActivity(activityName, Token);
            
            // A null from the factory is passed back to the caller without being added to the
            // process.
            if (activity != null)
                base.AddActivity(activity);
            return activity;
        }
        public IWFActivityDefinition CreateCustomActivity(string activityName, string AssemblyPath, string ClassName)
        {
            IWFActivityDefinition activity = null;
            // The class is instantiated by name from an assembly loaded through AssemblyWatcher;
            // because activity is typed IWFActivityDefinition, the call below resolves to the base
            // AddActivity overload, not the (name, token) overload here.
            Assembly assembly = AssemblyWatcher.Instance.LoadAssembly(AssemblyPath);
            activity = assembly.CreateInstance(ClassName) as IWFActivityDefinition;
            activity.Name = activityName;
            activity.Process = this;
            this.AddActivity(activity);

            return activity;
        }


        public ConnectorActivity FindConnectorByName(string name)
        {
            // The Hashtable indexer yields null for an unknown name, so a missing connector gives
            // null rather than an exception.
            return ConnectorList[name] as ConnectorActivity;
        }
        public ConnectorActivity AddConnector(string name, string FromActivityName, string ToActivityName)
        {
            ConnectorFactory connectorFactory = new ConnectorFactory(this);
            ConnectorActivity connector = connectorFactory.CreateConnectorActivity(name, FromActivityName, ToActivityName);
            // Assigning through the indexer overwrites any earlier connector with the same name
            // instead of throwing.
            ConnectorList[name] = connector;
            return connector;
        }
        public void RemoveConnector(string name)
        {
            ConnectorList.Remove(name);
        }
        public ConnectorActivity RebuildConnector(ConnectorActivity Connector)
        {            
            ConnectorFactory connectorFactory = new ConnectorFactory(this);
            ConnectorActivity connector = connectorFactory.RebuildConnectorActivity(Connector);
            // Stored under the rebuilt connector's own Name, which becomes the key even if it
            // differs from the key the old connector had.
            ConnectorList[connector.Name] = connector;
            return connector;
        }
        
        /// <summary>
        /// 把model 转化成xml
        /// </summary>
        public string ExportXml(Window win, Page page)
        {
            // Rebuid must come first so the serialized links match the current drawing; it throws
            // on any incomplete or invalid connector before Validate or serialization runs.
            Rebuid(win, page);
            Validate();
            string xml = XmlSerializeActor.SerializeToXml(this, "WFDefine");
            return xml;
        }
        /// <summary>
        /// 把model 转化成Graphicxml
        /// </summary>
        public string ExportGraphicXml(Window win, Page page)
        {
            WFGraphic graphic = BuildGraphic(win, page);
            string xml = XmlSerializeActor.SerializeToXml(graphic, "WFGraphic");
            return xml;
        }
        /// <summary>
        /// 发布 到工作流
        /// </summary>
        public string PublishXml(Window win, Page page)
        {
            Rebuid(win, page);
            Validate();
            PublishDlg dlg = new PublishDlg(this);
            // Cancelling the dialog returns an empty string before the graphic is captured, the
            // event is tracked or anything is sent.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return string.Empty;

            WFGraphic graphic = BuildGraphic(win, page);
            string GraphicXml = XmlSerializeActor.SerializeToXml(graphic, "WFGraphic");
            string Xml = XmlSerializeActor.SerializeToXml(this, "WFDefine");
            WFClient.GlobalApplication.AddEventTrack(Environment.UserName, "流程发布", Environment.MachineName, "流程： " + this.Name);
            // Sends the definition XML, the graphic XML and the login name and password entered in
            // the dialog; its return value becomes this method's result.
            return WFClient.GlobalApplication.CreateProcessDefinition(Xml, GraphicXml, dlg.loginname, dlg.password);
        }
        /// <summary>
        /// Syncs connectors from the page, clears every activity's link lists, then re-adds links
        /// from the connector table; without the clearing step, each export would append duplicate
        /// links. Connector entries are only added or updated here, and are removed only through
        /// RemoveConnector.
        /// </summary>
        private void Rebuid(Window win, Page page) {
            UpdateModelConnector(page);
            //清除原来的数据
            foreach (IWFActivityDefinition activity in Activities)
            {
                if (activity is IWFPrecurseable) (activity as IWFPrecurseable).RemoveAllPrecurseActivities();
                if (activity is IWFFollowable) (activity as IWFFollowable).RemoveAllFollowActivities();
                if (activity is IWFTimeoutable) (activity as IWFTimeoutable).RemoveAllTimeoutActivities();
                if (activity is IWFVote) (activity as IWFVote).RemoveAllWarders();
            }
            
            IWFActivityDefinition FromActivity = null; 
            IWFActivityDefinition ToActivity = null; 

            //重建连接关系
            foreach (ConnectorActivity connector in ConnectorList.Values)
            {
                // A connector with one end unglued keeps an empty name from FindVisioConnector and
                // stops the whole rebuild here.
                if (connector.FromActivity == string.Empty || connector.ToActivity == string.Empty) throw new Exception(string.Format("连接{0}不完整",connector.Name));
                // A name with no matching activity yields null, which fails every type check below
                // and reaches the matching throw.
                FromActivity = this.FindActivityByName(connector.FromActivity);
                ToActivity = this.FindActivityByName(connector.ToActivity);

                if (connector.Type == ConnectorType.FOLLOW)
                {
                    if (FromActivity is IWFFollowable && ToActivity is IWFPrecurseable)
                    {
                        (FromActivity as IWFFollowable).AddFollowActivity(ToActivity);
                        (ToActivity as IWFPrecurseable).AddPrecurseActivity(FromActivity);
                    }
                    else
                    {
                        throw new Exception(string.Format("连接{0}的数据无法正常建立", connector.Name));
                    }
                }
                else if (connector.Type == ConnectorType.TIMEOUT)
                {
                    if (FromActivity is IWFTimeoutable && ToActivity is IWFPrecurseable)
                    {
                        (FromActivity as IWFTimeoutable).AddTimeoutActivity(ToActivity);
                        (ToActivity as IWFPrecurseable).AddPrecurseActivity(FromActivity);
                    }
                    else
                    {
                        throw new Exception(string.Format("连接{0}的数据无法正常建立", connector.Name));
                    }
                }
                else
                {
                    // Any connector type other than FOLLOW and TIMEOUT is treated as a conditional
                    // vote branch.
                    if (FromActivity is IWFVote && ToActivity is IWFPrecurseable)
                    {
                        IWFVote vote = FromActivity as IWFVote;
                        ConditionConnectorActivity connectorActivity = connector as ConditionConnectorActivity;
                        WFWarder warder = connectorActivity.Warder;
                        // The warder's follower list is reset so it points only at this
                        // connector's target, then the warder is attached to the vote activity.
                        warder.RemoveAllFollowActivities();
                        warder.AddFollowActivitie(ToActivity);
                        vote.AddWarder(warder);
                        (ToActivity as IWFPrecurseable).AddPrecurseActivity(FromActivity);
                    }
                    else
                    {
                        throw new Exception(string.Format("连接{0}的数据无法正常建立", connector.Name));
                    }
                }
            }
        }
        private WFGraphic BuildGraphic(Window win, Page page) {
            // An empty page is rejected before any graphic is built.
            if (page.Shapes.Count == 0)
            {
                throw new Exception("流程图不存在！");
            }
            WFGraphic graphic = new WFGraphic();
            graphic.Name = this.Name;

            Double Left = 0.0;
            Double Top = 0.0;
            Double Bottom = 0.0;
            Double Right = 0.0;


            foreach (Shape shape in page.Shapes)
            {
                // Only shapes whose universal name matches an activity are recorded, so connectors
                // and other decoration get no coordinates.
                if (this.FindActivityByName(shape.NameU) != null)
                {
                    // Visio returns the box as left, bottom, right, top, while Coordinate takes
                    // left, right, top, bottom, so the argument order differs between the two
                    // calls.
                    shape.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out Left, out Bottom, out Right, out Top);
                    graphic.Add(new Coordinate(shape.NameU, Left, Right, Top, Bottom));
                }
            }

            win.SelectAll();
            // The same four variables are overwritten with the bounds of the whole selection;
            // these, not any single shape's box, become the graphic's bounds.
            win.Selection.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out Left, out Bottom, out Right, out Top);
            Image tempBitmp = AxHostConverter.IPictureDispToImage(win.Selection.Picture);
            win.DeselectAll();
            win = null;
            //生成流程配置图
            Bitmap bitmp = new Bitmap(tempBitmp.Width, tempBitmp.Height);
            Graphics g = Graphics.FromImage(bitmp);
            g.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, tempBitmp.Width, tempBitmp.Height);
            g.DrawImage(tempBitmp, 0, 0, tempBitmp.Width, tempBitmp.Height);
            g.Flush(); g.Dispose();
            MemoryStream stream = new MemoryStream();
            bitmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            stream.Flush();
            graphic.Image = stream.ToArray();
            graphic.Left = Left;
            graphic.Bottom = Bottom;
            graphic.Right = Right;
            graphic.Top = Top;
            stream.Dispose();
            return graphic;
        }

        /// <summary>
        /// Returns the live connector table itself, hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public System.Collections.IDictionary Connectors
        {
            get
            {
                return ConnectorList;
            }
        }


        #region 界面属性

        /// <summary>
        /// Shows the number of work days with the suffix "天" in the grid; the attached editor does
        /// the actual editing.
        /// </summary>
        [Category("基本"), Description("设置流程的工作时间"), Browsable(true), DisplayName("工作时间"), Editor(typeof(OfficetimeEditor), typeof(UITypeEditor))]
        public string Officetime
        {
            get
            {
                return OfficeTime.WorkDaysOfWeek + "天";
            }
        }
        [Category("基本"), Description("设置流程的自定义属性"), Browsable(true), DisplayName("属性"), Editor(typeof(PropertyEditor), typeof(UITypeEditor))]
        public string Properties
        {
            get
            {
                return Attributes.Count.ToString() + "个";
            }
        }
        /// <summary>
        /// Each event property shows its action count with the suffix "项", for example three load
        /// actions display as "3项".
        /// </summary>
        [Category("事件"), Description("流程加载时触发"), Browsable(true), DisplayName("加载"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnLoad
        {
            get
            {
                return LoadActions.Count.ToString() + "项";
            }
        }

        [Category("事件"), Description("Occurs when the Process cancel."), Browsable(true), DisplayName("取消"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnCancel
        {
            get
            {
                return CancelActions.Count.ToString() + "项";
            }
        }
        [Category("事件"), Description("Occurs when the Process exit."), Browsable(true), DisplayName("结束"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnExit
        {
            get
            {
                return ExitActions.Count.ToString() + "项";
            }
        }
        [Category("事件"), Description("Occurs when the Process throw exception."), Browsable(true), DisplayName("出错"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnException
        {
            get
            {
                return ExceptionActions.Count.ToString() + "项";
            }
        }
        [Category("事件"), Description("Occurs when the Process suspend."), Browsable(true), DisplayName("暂停"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnSuspend
        {
            get
            {
                return SuspendActions.Count.ToString() + "项";
            }
        }
        [Category("事件"), Description("Occurs when the Process resume."), Browsable(true), DisplayName("恢复"), Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnResume
        {
            get
            {
                return ResumeActions.Count.ToString() + "项";
            }
        }


     #endregion        
        
       

        public string GetShapeBaseName(Shape shape)
        {
            string shapeName = string.Empty;
            if (shape != null)
            {
                shapeName = shape.NameU;
            }
            // Keeps the text before the first dot, so "Connector.12" gives "Connector"; a null
            // shape gives an empty string.
            return shapeName.Split('.')[0];
        }
        /// <summary>
        /// Both ref names are reset to empty first, so an end that is not glued stays empty.
        /// </summary>
        public Connect FindVisioConnector(Page page, Shape shape, ref string FromActivity, ref string ToActivity)
        {
            FromActivity = string.Empty;
            ToActivity = string.Empty;
            Connect connectTemp = null;
            Connects connects = page.Connects;
                
                //查询相应的连接
                foreach (Connect connect in connects)
                {
                    // Among the page's glue records for this shape, the begin point names the
                    // source and the end point names the target; the last matching record is
                    // returned, or null if the shape is glued to nothing.
                    if (connect.FromSheet.NameU == shape.NameU)
                    {
                        connectTemp = connect;
                        if (connect.FromPart == (short)VisFromParts.visBegin)
                        {
                            FromActivity = connect.ToSheet.NameU;
                        }
                        else if (connect.FromPart == (short)VisFromParts.visEnd)
                        {
                            ToActivity = connect.ToSheet.NameU;
                        }
                    }
                }
            
            return connectTemp;
        }
        private void UpdateModelConnector(Page page)
        {
            foreach (Shape shape in page.Shapes)
            {
                
                // The case-insensitive match catches "Connector", "connector.3" and similar names.
                if (string.Compare(GetShapeBaseName(shape), "connector", true) == 0)
                {
                    string FromActivity = string.Empty;
                    string ToActivity = string.Empty;
                    Connect connectTemp = FindVisioConnector(page, shape, ref FromActivity, ref ToActivity);

                    if (connectTemp != null)
                    {
                        //修改相应连接的活动 
                        ConnectorActivity Connector = FindConnectorByName(shape.NameU);
                        if (Connector == null)
                        {
                            Connector=AddConnector(shape.NameU, FromActivity, ToActivity);
                        }
                        else
                        {
                            // Existing connectors keep their other settings and only have their
                            // endpoints replaced.
                            Connector.FromActivity = FromActivity;
                            Connector.ToActivity = ToActivity;
                        }
                    }
                }
            }
        }
        
    }
}
