/*
 * Exposes a workflow task activity to the designer's property grid. It follows the start
 * activity's pattern and adds a participant entry and two more event lists. Each browsable
 * property is read-only text made of a base collection's count plus " 项". Its Editor attribute
 * points the grid at PropertyEditor, PrincipalEditor or ActionsEditor to edit the collection
 * behind it. The constructors set only Name and, optionally, Process.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace GalmeLix.BizPark.WFDesigner
{
    // 表示任务活动的定义。
    [Serializable]
    public class TaskActivity : GalmeLix.BizPark.Basic.WFTaskActivityDefinition
    {
        #region Constructor

        public TaskActivity()
        {
        }

        /// <summary>
        /// Leaves Process unset; use the three-argument overload when the owning process is known.
        /// </summary>
        public TaskActivity(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Chains to the name overload, so Name is assigned before Process.
        /// </summary>
        public TaskActivity(string name, GalmeLix.BizPark.Basic.IWFProcessDefinition process)
            : this(name)
        {
            this.Process = process;
        }

        #endregion

        #region 属性

        [Category("基本"), Description("设置活动自定义属性")]
        [Browsable(true)]
        [DisplayName("属性")]
        [Editor(typeof(PropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Properties
        {
            get
            {
                // Recomputed on each get, so the grid reflects the current number of custom
                // fields; an empty list shows "0 项".
                return this.Fields.Count.ToString() + " 项";
            }
        }

        [Category("基本"), Description("设定当前活动的参与者")]
        [Browsable(true)]
        [DisplayName("参与者")]
        [Editor(typeof(PrincipalEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Assign
        {
            get
            {
                // Shows how many Participant entries exist, not who they are; two participants
                // read "2 项". PrincipalEditor is the editor the grid opens to change them.
                return this.Participant.Count.ToString()+" 项";
            }
        }

        #endregion

        #region 事件属性

        [DisplayName("加载"), Description("活动加载时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnLoad
        {
            get
            {
                // Each event property counts only its own action list, so the lists are displayed
                // independently of one another.
                return this.LoadActions.Count.ToString() + " 项";
            }
        }

        [DisplayName("执行"), Description("活动执行时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnPerform
        {
            get
            {
                return this.PerformActions.Count.ToString() + " 项";
            }
        }

        [DisplayName("完成"), Description("活动完成时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnExit
        {
            get
            {
                return this.ExitActions.Count.ToString() + " 项";
            }
        }

        [DisplayName("出错"), Description("出错时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnException
        {
            get
            {
                return this.ExceptionActions.Count.ToString() + " 项";
            }
        }

        [DisplayName("超时"), Description("超时时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnTimeout
        {
            get
            {
                // The timeout list is shown only on the task activity, not on the start activity.
                return this.TimeoutActions.Count.ToString() + " 项";
            }
        }

        [DisplayName("提交任务"), Description("提交任务时触发")]
        [Browsable(true)]
        [Editor(typeof(ActionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("事件")]
        public string OnCompleteTask
        {
            get
            {
                // Task-submit actions are likewise specific to task activities and use the same
                // count-and-suffix display.
                return this.CompleteTaskActions.Count.ToString() + " 项";
            }
        }

        #endregion

    }

}
