/*
 * Exposes an invoke activity definition from the Basic library to the designer's property grid.
 * Besides the summaries for fields and for load, perform, exit and exception actions, it adds one
 * for a timeout action list. Every property is a read-only count, and editing goes through the
 * editor named in its Editor attribute.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

	/// <summary>
	/// 调用活动
	/// </summary>
	[Serializable]
    public class InvokeActivity : Basic.WFInvokeActivityDefinition
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public InvokeActivity()
		{
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public InvokeActivity(string name)
		{
			this.Name = name;
		}

		/// <summary>
		/// 初始化
		/// </summary>
        public InvokeActivity(string name, Basic.IWFProcessDefinition process)
			: this(name)
		{
			// Set after the chained name constructor; unlike the general activity's named
			// constructors, this class sets no other defaults.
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
			// Formats Fields.Count with the measure word 个, so five fields show as "5个".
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

        #region 超时

        [Browsable(true)]
        [Category("事件")]
        [DisplayName("超时")]
        [Description("超时时触发")]
        [Editor(typeof(ActionsEditor), typeof(UITypeEditor))]
        public string OnTimeout
        {
            // Summarizes TimeoutActions the same way: an empty list reads as "0个", and changes are
            // made through ActionsEditor.
            get { return this.TimeoutActions.Count.ToString() + "个"; }
        }

        #endregion

        #endregion

    }
}
