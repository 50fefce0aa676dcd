/*
 * Wraps the end-activity definition from the Basic library for the workflow designer's property
 * grid. The constructors set Name and, optionally, the owning Process. Five read-only string
 * properties show counts of the fields and of the load, perform, exit and exception action lists,
 * and each opens its own editor through its Editor attribute.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

	/// <summary>
	/// 结束活动
	/// </summary>
	[Serializable]
    public class EndActivity : Basic.WFEndActivityDefinition
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public EndActivity()
		{
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public EndActivity(string name)
		{
			this.Name = name;
		}

		/// <summary>
		/// 初始化
		/// </summary>
        public EndActivity(string name, Basic.IWFProcessDefinition process)
			: this(name)
		{
			// Runs after the name constructor through the this(name) chain, so Name is set before
			// Process.
			this.Process = process;
		}

		#region 定制属性

		#region 属性

		/// <summary>
		/// 获取活动属性个数
		/// </summary>
		[Browsable(true)]
		[Category("基本")]
		[DisplayName("属性")]
		[Description("活动的属性")]
		[Editor(typeof(PropertyEditor), typeof(UITypeEditor))]
		public string Properties
		{
			// Shows only a count followed by the measure word 个, so three fields give "3个". There
			// is no setter, so the grid cannot change anything through this value, and edits go
			// through the PropertyEditor named in the Editor attribute.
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

        #endregion

    }
}
