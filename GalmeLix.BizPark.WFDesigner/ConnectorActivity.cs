/*
 * Defines the connector kinds and a serializable connector that names its source and target
 * activities by string. The connector raises OnTypeChange whenever its Type is set. The attributes
 * group the properties for a property grid, where the end points show read-only and Name has only
 * a getter.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 连接类型
    /// </summary>
    public enum ConnectorType
    {
        FOLLOW,
        TIMEOUT,
        CONDITION,
        ExceptionFlow
    }

    /// <summary>
    /// 活动之间的连接，按形状名保存在流程中
    /// </summary>
    [Serializable]
    public class ConnectorActivity
    {
        private string m_Name;
        private string m_FromActivity;
        private string m_ToActivity;
        /// <summary>
        /// Starts as FOLLOW, the enum's first member, until Type is assigned.
        /// </summary>
        private ConnectorType m_Type;

        /// <summary>
        /// Raised by the Type setter. It points at the design handler, so it is cleared before the
        /// process is serialized.
        /// </summary>
        public EventHandler OnTypeChange;

        /// <summary>
        /// Name can only be given here; the property has no setter.
        /// </summary>
        public ConnectorActivity(string name)
        {
            this.m_Name = name;
        }

        public ConnectorActivity(string name, string fromActivityName, string toActivityName)
            : this(name)
        {
            this.m_FromActivity = fromActivityName;
            this.m_ToActivity = toActivityName;
        }

        [Category("基本"), DisplayName("名称"), Browsable(true)]
        public string Name
        {
            get { return this.m_Name; }
        }

        [Category("基本"), DisplayName("起点"), Browsable(true), ReadOnly(true)]
        public string FromActivity
        {
            get { return this.m_FromActivity; }
            set { this.m_FromActivity = value; }
        }

        [Category("基本"), DisplayName("终点"), Browsable(true), ReadOnly(true)]
        public string ToActivity
        {
            get { return this.m_ToActivity; }
            set { this.m_ToActivity = value; }
        }

        [Category("基本"), DisplayName("类型"), Description("连接的类型"), Browsable(true)]
        public ConnectorType Type
        {
            get { return this.m_Type; }
            set
            {
                this.m_Type = value;
                // The event fires on every assignment, even when the value does not change.
                if (this.OnTypeChange != null)
                    this.OnTypeChange(this, EventArgs.Empty);
            }
        }
    }
}
