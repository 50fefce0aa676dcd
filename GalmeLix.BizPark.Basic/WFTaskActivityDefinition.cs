/*
 * Defines a task activity inside a process definition: the form (Task) it is bound to, its
 * participant definitions, priority, and flags for auto-completion, participant reuse and parallel
 * assignment. The constructor sets a token constant, an empty task name and an empty participant
 * list. Validate first runs the base checks, falls back to Process.Application when Task is empty,
 * and then requires at least one participant. XmlSerialize writes the base data followed by a
 * participants element that wraps each definition. XmlDeserialize reads the base data and then the
 * participants from the first matching child element, so both methods depend on the same
 * element-name constant.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 一个任务活动的定义,见UML中任务活动详细设计,最早的需求设计中这个类的功能,为任务子活动,见以前的文档
    /// 某些功能比如计划任务,统计服务需要通过任务活动并指定这个活动定义的标记属性,完成指定的任务统计
    /// </summary>
    [Serializable]
    public class WFTaskActivityDefinition: WFInvokeActivityDefinition, IWFTaskable
    {
        /// <summary>
        /// 任务模型名
        /// </summary>
        private string m_Task;
        /// <summary>
        /// 参与者
        /// </summary>
        private IList<WFParticipantDefinition> m_Participant;
        /// <summary>
        /// 优先级
        /// </summary>
        private Priorities m_Priority;

        /// <summary>
        /// 活动将要执行的执行人数
        /// </summary>
        private int m_NumofParticipants = 0;

        /// <summary>
        /// 活动自动完成的次数,为0禁止自动完成
        /// </summary>
        private int m_AutoComplateTimes = 0;

        /// <summary>
        /// 无参与者时,自动完成本活动
        /// </summary>
        private bool m_AutoComplateWithoutParticipant = false;

        /// <summary>
        /// 重用参与者 true则重新参与者为上一个活动的执行者,false则重新取参与者
        /// </summary>
        private bool m_ReuseParticipant = true;

        
        /// <summary>
        /// true则并行分配任务,false则串行分配任务
        /// </summary>
        private bool m_Parallel = true;





        #region 构造函数
        /// <summary>
        /// Sets the inherited m_Token to GlobalConsts.UDA_TOKEN_FORESEE for every new task activity
        /// definition.
        /// </summary>
        public WFTaskActivityDefinition()
        {
            m_Token = GlobalConsts.UDA_TOKEN_FORESEE;
            m_Task = string.Empty;
            // The list starts empty, so Validate rejects the definition until at least one
            // participant is added through the Participant list.
            m_Participant = new List<WFParticipantDefinition>();
            m_Priority = Priorities.Normal;
        }
        #endregion

        /// <summary>
        /// Validate can change state as well as check it. For example, Task "" with
        /// Process.Application "LeaveForm" makes Task "LeaveForm", while both empty throws an
        /// exception.
        /// </summary>
        public override void Validate()
        {
            // Base validation runs first, so its errors surface before the task and participant
            // checks.
            base.Validate();
            if (string.IsNullOrEmpty(m_Task))
            {
                if (string.IsNullOrEmpty(Process.Application))
                    throw new Exception("任务活动必须指定关联的表单!");
                m_Task = Process.Application;
            }

            // This check comes after the form fallback, so a definition with a valid form still
            // fails when it has no participants.
            if (m_Participant.Count==0)
            {
                throw new Exception("任务活动的参与者集合为空,你必须提供一个自定的参与者逻辑!");
            }
        }
        #region 序列化与反序列化
        public override void XmlDeserialize(System.Xml.XmlNode node)
        {
            base.XmlDeserialize(node);
            // Reads only the first child whose name matches the participants constant, compared
            // case-insensitively; the break skips any later matching elements.
            foreach (XmlNode chilnode in node.ChildNodes)
            {
                if (string.Compare(chilnode.Name,GlobalConsts.UDB_NODE_WFPARTICIPANTES,true)==0)
                {
                    foreach (XmlNode participantNode in chilnode.ChildNodes)
                    {
                        WFParticipantDefinition def = new WFParticipantDefinition();
                        def.XmlDeserialize(participantNode);
                        // Appends to the existing list instead of replacing it, so deserializing
                        // into an instance that already holds participants keeps them and adds the
                        // ones that were read.
                        m_Participant.Add(def);
                    }
                    break;
                }
            }
        }

        public override void XmlSerialize(System.Xml.XmlTextWriter Writer)
        {
            base.XmlSerialize(Writer);
            // Writes the element even when the list is empty; XmlDeserialize reads that empty
            // element back as zero participants.
            Writer.WriteStartElement(GlobalConsts.UDB_NODE_WFPARTICIPANTES);
            foreach(WFParticipantDefinition def in m_Participant)
                def.XmlSerialize(Writer);
            Writer.WriteEndElement();
        }

        #endregion


        #region 属性
        /// <summary>
        /// 任务模型名
        /// </summary>
        [Category("基本"),DisplayName("表单"),Browsable(true),Description("设定当前活动关联的表单")]
        public virtual string Task
        {
            set { m_Task = value; }
            get { return m_Task; }
        }

        /// <summary>
        /// 参与者
        /// </summary>
        [Browsable(false)]
        public virtual IList<WFParticipantDefinition> Participant
        {
            // Has no setter and returns the live list, so callers change participants by adding to
            // or removing from it.
            get { return m_Participant; }
        }

        /// <summary>
        /// 优先级
        /// </summary>
        [Category("基本"), DisplayName("优先级"), Browsable(true), Description("设置本活动的优先级")]
        public virtual Priorities Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        /// <summary>
        /// 活动将要执行的执行人数
        /// </summary>
        [Category("基本"), DisplayName("活动的执行人数"), Browsable(true), Description("当活动的执行人数达到指定值时,则活动自动完成,为0则不作限制")]
        public virtual int NumofParticipants
        {
            get { return m_NumofParticipants; }
            set { m_NumofParticipants = value; }
        }

        /// <summary>
        /// 活动自动完成的次数
        /// </summary>
        [Category("基本"), DisplayName("自动完成的次数"), Browsable(true), Description("当此值大于0时,则活动激活后自动完成,直到达到指定的值,为0则不进行自动完成")]
        public virtual int AutoComplateTimes
        {
            get { return m_AutoComplateTimes; }
            set { m_AutoComplateTimes = value; }
        }

        /// <summary>
        /// 无参与者时,自动完成本活动
        /// </summary>
        [Category("基本"), DisplayName("没有参与者自动完成"), Browsable(true), Description("true:没有参与者时,自动完成本活动,false则不作任何处理")]
        public virtual bool AutoComplateWithoutParticipant
        {
            get { return m_AutoComplateWithoutParticipant; }
            set { m_AutoComplateWithoutParticipant = value; }
        }


        /// <summary>
        /// 重用上一活动参与者
        /// </summary>
        [Category("基本"), DisplayName("重用参与者"), Browsable(true), Description("true:则重新上次活动的执行者为参与者,false则重新取参与者")]
        public virtual bool ReuseParticipant
        {
            get { return m_ReuseParticipant; }
            set { m_ReuseParticipant = value; }
        }


        /// <summary>
        /// 是否并行
        /// </summary>
        [Category("基本"), DisplayName("并行任务"), Browsable(true), Description("true:则并行分配任务,false:则串行分配任务")]
        public virtual bool Parallel
        {
            get { return m_Parallel; }
            set { m_Parallel = value; }
        }
        #endregion



    }
}
