/*
 * Stores the settings for a scheduled process start: the plan name, the process to start, the
 * initiator, the first start time, the planned run count, the count already run, the interval in
 * minutes, and expiry and reset flags. The constructor assigns a new GUID string and stamps
 * RegistDate with the current local time, which also becomes the default start time. Property
 * attributes supply the property-grid categories, labels and help text. The class enforces none of
 * the rules those texts describe, so the code that reads a plan must apply them itself.
 */
using System;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 任务计划类,此类型主要是为了支持流程的再次启用功能,流程的启动方式可以是人工,定时,事件三种类型
    /// 人工启动指工作流客户端直接启动,定时启动类似自动计划任务,事件类型比如外部的调用
    /// </summary>
    [Serializable]
    public class WFTaskPlan
    {
        private string m_ID;
        private string m_Name;

        private string m_ProcessName;
        private string m_Principal;
        private DateTime m_StartDatetime;
        private int m_Runtimes;
        private int m_Runnedtimes;
        /// <summary>
        /// Interval between runs in minutes, according to its description; it defaults to 5.
        /// </summary>
        private double m_Timespan=5;

        /// <summary>
        /// 注册日期
        /// </summary>
        public DateTime RegistDate;
        /// <summary>
        /// 要运行的流程是否过期
        /// </summary>
        private bool m_Expired;

        /// <summary>
        /// 启动引擎时是否重置计划,一般为运行还没到指定运行次数时出问题,重启硬件时使用此选项
        /// </summary>
        private bool m_Reset;

        #region 构造函数
        
        public WFTaskPlan()
        {
            this.m_ID = Guid.NewGuid().ToString();
            // DateTime.Now gives local time, so RegistDate and the default start time are local
            // too.
            RegistDate = DateTime.Now;
            // Both values hold the same instant until StartDatetime is set explicitly.
            this.m_StartDatetime = this.RegistDate;
        }
        #endregion



        #region 实体类

        /// <summary>
        /// ID
        /// </summary>
        [Browsable(false)]
        public string ID
        {
            set { m_ID = value; }
            get { return m_ID; }
        }
        /// <summary>
        /// 流程计划名
        /// </summary>
        [Category("基本"),DisplayName("计划名"),Description("计划的名称")]
        public string Name
        {
            set { m_Name = value; }
            get { return m_Name; }
        }

        /// <summary>
        /// 流程模型名
        /// </summary>
        [Category("基本"),DisplayName("流程名"),Description("流程名称")]
        public string ProcessName
        {
            set { m_ProcessName = value; }
            get { return m_ProcessName; }
        }

        /// <summary>
        /// 发起人名字
        /// </summary>
        [Category("基本"), DisplayName("发起人"), Description("流程发起人")]
        public string Principal
        {
            set { m_Principal = value; }
            get { return m_Principal; }
        }

        /// <summary>
        /// 流程启动时间
        /// </summary>
        [Category("参数"), DisplayName("启动时间"), Description("流程启动时间")]
        public DateTime StartDatetime
        {
            set { m_StartDatetime = value; }
            get { return m_StartDatetime; }
        }

        /// <summary>
        /// 运行次数
        /// </summary>
        [Category("参数"), DisplayName("运行次数"), Description("流程计划运行的次数,0表示无限次运行")]
        public int Runtimes
        {
            // Its description says 0 means unlimited runs; nothing in this class compares
            // Runnedtimes against this value.
            set { m_Runtimes = value; }
            get { return m_Runtimes; }
        }


        /// <summary>
        /// 已运行次数
        /// </summary>
        [Category("参数"), DisplayName("已运行次数"), Description("流程已经运行次数"),ReadOnly(true)]
        public int Runnedtimes
        {
            // ReadOnly(true) only blocks editing in a property grid; the setter stays public, so
            // code can still update the count.
            set { m_Runnedtimes = value; }
            get { return m_Runnedtimes; }
        }

        /// <summary>
        /// 运行时间间隔
        /// </summary>
        [Category("参数"), DisplayName("时间跨度"), Description("时间跨度,单位为分,只有当运行次数大于1次时有效")]
        public double Timespan
        {
            set { m_Timespan = value; }
            get { return m_Timespan; }
        }

        /// <summary>
        /// 过期
        /// </summary>
        [Category("参数"), DisplayName("是否已过期"), Description("过期的计划将不再启动。")]
        public bool Expired
        {
            set { m_Expired = value; }
            get { return m_Expired; }
        }

        /// <summary>
        /// 启动引擎时是否重置计划,一般为运行还没到指定运行次数时出问题,重启硬件时使用此选项
        /// </summary>
        [Category("参数"), DisplayName("重置"), Description("引擎重启后，是否重置已运行次数为0")]
        public bool Reset
        {
            set { m_Reset = value; }
            // Only stores the flag; zeroing Runnedtimes on restart, as the description says, is
            // left to whatever code reads the plan.
            get { return m_Reset; }
        }
        #endregion
    }

}
