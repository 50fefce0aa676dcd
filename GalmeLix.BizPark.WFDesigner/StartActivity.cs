/*
 * Exposes a workflow start activity to the designer's property grid. Each browsable property is
 * read-only text giving the size of a base collection, such as "2 项". The Editor attribute on each
 * property names the UITypeEditor the grid opens for that collection. There are no setters, so the
 * grid cannot change the text directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace GalmeLix.BizPark.WFDesigner
{
    // 表示开始活动的定义。
    [Serializable]
    public class StartActivity : GalmeLix.BizPark.Basic.WFStartActivityDefinition
    {
        #region Constructor

        public StartActivity()
        {
        }

        /// <summary>
        /// Sets only Name; Process stays unset unless the three-argument overload is used.
        /// </summary>
        public StartActivity(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Chains to the name overload, so Name is assigned before Process.
        /// </summary>
        public StartActivity(string name, GalmeLix.BizPark.Basic.IWFProcessDefinition process)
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
                // The text is rebuilt on every get, so it always shows the current count; three
                // fields read "3 项" and an empty list reads "0 项".
                return this.Fields.Count.ToString() + " 项";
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
                // The load, perform, exit and exception properties follow the same pattern, and
                // each one counts its own action list.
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

        #endregion

    }

}
