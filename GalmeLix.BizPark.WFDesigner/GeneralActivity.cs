/*
 * Presents a general activity definition from the Basic library in the designer's property grid.
 * It has the same count-only summaries as the end activity for fields and for load, perform, exit
 * and exception actions. The constructors that take a name also fix the precursor flags, and the
 * two-argument form chains through the name form before attaching the process.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// 通用活动
    /// </summary>
    [Serializable]
    public class GeneralActivity : Basic.WFGeneralActivityDefinition
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public GeneralActivity()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public GeneralActivity(string name)
        {
            this.Name = name;
            // Only the named constructors set WaitAllPrecursor to true and CancelLatecomer to
            // false. The parameterless one leaves both at whatever the base class sets.
            this.WaitAllPrecursor = true;
            this.CancelLatecomer = false;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public GeneralActivity(string name, Basic.IWFProcessDefinition process)
            : this(name)
        {
            this.Process = process;
        }

        #region 定制属性

        #region 属性

        [Browsable(true)]
        [Category("基本")]
        [DisplayName("属性")]
        [Description("设置活动自定义属性")]
        [Editor(typeof(PropertyEditor), typeof(UITypeEditor))]
        public string Properties
        {
            // Returns a count followed by 个, such as "0个" for an empty Fields collection. Editing
            // is reached through the PropertyEditor named in the Editor attribute.
            get { return this.Fields.Count.ToString() + "个"; }
        }

        #endregion

        #region 加载(+)

        [Browsable(true)]
        [Category("事件")]
        [DisplayName("加载")]
        [Description("活动加载时触发")]
        [Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnLoad
        {
            get { return this.LoadActions.Count.ToString() + "个"; }
        }

        #endregion

        #region 执行(+)

        [Browsable(true)]
        [Category("事件")]
        [DisplayName("执行")]
        [Description("活动执行时触发")]
        [Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnPerform
        {
            get { return this.PerformActions.Count.ToString() + "个"; }
        }

        #endregion


        #region 完成

        [Browsable(true)]
        [Category("事件")]
        [DisplayName("完成")]
        [Description("活动完成时触发")]
        [Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnExit
        {
            // Like the other event summaries, this reports ExitActions.Count rather than the
            // actions themselves, and ActionsEditor is the way to change them.
            get { return this.ExitActions.Count.ToString() + "个"; }
        }

        #endregion


        #region 出错

        [Browsable(true)]
        [Category("事件")]
        [DisplayName("出错")]
        [Description("出错时触发")]
        [Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnException
        {
            get { return this.ExceptionActions.Count.ToString() + "个"; }
        }

        #endregion

        #endregion

    }
}
