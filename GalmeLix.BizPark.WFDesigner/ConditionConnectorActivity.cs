/*
 * A connector activity that carries a WFWarder holding its transfer conditions. Both constructors
 * build the warder from the connector name, and the grid properties AndOperation and Condition
 * read or write straight through to it.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 自动连接的条件
    /// </summary>
    [Serializable]
    public class ConditionConnectorActivity : ConnectorActivity
    {
        /// <summary>
        /// Set by InitWarder in every constructor, so AndOperation and Condition can use it without
        /// a null check.
        /// </summary>
        private WFWarder m_Warder;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        public ConditionConnectorActivity(string name, string fromActivityName, string toActivityName)
            : base(name, fromActivityName, toActivityName)
        {
            this.InitWarder(name);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        public ConditionConnectorActivity(string name)
            : base(name)
        {
            this.InitWarder(name);
        }

        private void InitWarder(string name)
        {
            this.m_Warder = new WFWarder();
            // The warder name uses only the second dot-separated part. "Line.3" and "Line.3.x"
            // both give "行为3", while a name without a dot gives an empty warder name.
            string[] parts = name.Split(new char[] { '.' });
            if (parts.Length > 1)
            {
                this.m_Warder.Name = "行为" + parts[1];
            }
            else
            {
                this.m_Warder.Name = "";
            }
        }

        /// <summary>
        /// 行为
        /// </summary>
        [Browsable(false)]
        public WFWarder Warder
        {
            get
            {
                return this.m_Warder;
            }
        }

        /// <summary>
        /// 全部条件，标志流程转向控制中的两种类型{与, 或}
        /// </summary>
        [Description("true,则当全部条件都满足时,才通过;false,有一个条件满足时,就通过"), Browsable(true)]
        [DisplayName("全部条件")]
        [Category("高级")]
        public bool AndOperation
        {
            get
            {
                // Stored on the warder itself. True passes only when every condition holds, and
                // false passes when any one does.
                return this.m_Warder.AndOperation;
            }
            set
            {
                this.m_Warder.AndOperation = value;
            }
        }

        /// <summary>
        /// 条件描述
        /// </summary>
        [Editor(typeof(ConditionEditor), typeof(UITypeEditor)), Browsable(true), ReadOnly(true)]
        [Category("高级")]
        [DisplayName("条件")]
        public string Condition
        {
            get
            {
                // Shown read-only in the grid as a count, so three filter entries display as
                // "3个条件". Editing goes through ConditionEditor.
                return (this.m_Warder.Filter.Count.ToString() + "个条件");
            }
        }
    }
}
