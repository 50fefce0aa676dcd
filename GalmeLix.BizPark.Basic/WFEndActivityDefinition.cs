/*
 * Defines the closing activity of a process as a WFActivityDefinition that also tracks its
 * predecessor activities through IWFPrecurseable. Predecessors are held in a Hashtable keyed by
 * activity name, changed only through the add and remove methods and read back as an
 * IWFActivityDefinition array via ConvertActor. Two flags govern how the predecessors join:
 * WaitAllPrecursor, which defaults to true, and CancelLatecomer, which defaults to false and is
 * described as applying only when WaitAllPrecursor is false. Validate runs the base checks and
 * then rejects a definition with no predecessor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Xml;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>///结束活动定义///</summary>
    [Serializable]
    public class WFEndActivityDefinition : WFActivityDefinition, IWFPrecurseable
    {
        #region 变量
       
        /// <summary>///等待前驱活动///</summary>
        private bool m_WaitAllPrecursor;

        /// <summary>///前驱活动///</summary>
        private Hashtable m_PrecurseActivities = new Hashtable();

        /// <summary>///取消没有完成的前驱活动///</summary>
        private bool m_CancelLatecomer;
        #endregion
        #region 属性
        /// <summary>///前驱活动///</summary>
        [Browsable(false)]
        public IWFActivityDefinition[] PrecurseActivities
        {
            get
            {
                // Converted from the name-keyed table on each read; there is no setter, so the
                // table changes only through AddPrecurseActivity and the two remove methods.
                return (IWFActivityDefinition[])ConvertActor.ToArray(typeof(IWFActivityDefinition), m_PrecurseActivities);
            }
        }
        /// <summary>///等待前驱活动///</summary>
        [Category("高级")]
        [Browsable(true)]
        [Description("当全部前驱活动完成后,才激活本活动,则为true;反之为false")]
        [DisplayName("等待前驱活动")]
        public bool WaitAllPrecursor
        {
            get
            {
                return m_WaitAllPrecursor;
            }
            set
            {
                m_WaitAllPrecursor = value;
            }
        }

        /// <summary>///取消没有完成的前驱活动///</summary>
        [Category("高级")]
        [Browsable(true)]
        [Description("true:当本活动激活时,取消全部未完成的前驱活动,false,只激活当前节点.本属性只在等待前驱活动为false时有效")]
        [DisplayName("取消未完成的前驱活动")]
        public bool CancelLatecomer
        {
            get
            {
                return m_CancelLatecomer;
            }
            set
            {
                m_CancelLatecomer = value;
            }
        }
        #endregion
        #region 方法
        /// <summary>///构造函数///</summary>
        public WFEndActivityDefinition():base()
        {
            // Sets the inherited token from an encoded constant; the base constructor has already
            // run by this point.
            this.m_Token = StringDecryptor.DecryptString(-455049224);
            // Default join: wait for every predecessor, and with CancelLatecomer false nothing
            // unfinished is cancelled.
            m_WaitAllPrecursor = true;
            m_CancelLatecomer = false;
        }

        /// <summary>///检查对象数据的正确性///</summary>
        public override void Validate()
        {
            base.Validate();
            // An end activity needs at least one predecessor; the base checks run first, so their
            // exceptions come before this one.
            if (m_PrecurseActivities.Count == 0)throw new Exception(StringDecryptor.DecryptString(-455049234));
        }

        /// <summary>///添加前驱活动///</summary>
        /// <param name="activity">前驱活动定义</param>
        public void AddPrecurseActivity(IWFActivityDefinition activity)
        {
            // Keyed by activity.Name, so adding a second definition with the same name replaces
            // the first; a null activity throws before the table is touched, and a null name makes
            // the Hashtable throw ArgumentNullException.
            m_PrecurseActivities[activity.Name] = activity;
        }

        /// <summary>///删除全部前驱活动///</summary>
        public void RemoveAllPrecurseActivities()
        {
            m_PrecurseActivities.Clear();
        }

        /// <summary>///删除前驱活动///</summary>
        /// <param name="name">前驱活动定义名称</param>
        public void RemovePrecurseActivity(string name)
        {
            // A name that is not in the table is ignored; a null name makes the Hashtable throw
            // ArgumentNullException.
            m_PrecurseActivities.Remove(name);
        }
        #endregion
        #region 序列化方法
        /// <summary>///Xml反串行化函数///</summary>
        /// <param name="node">Xml节点</param>
        public override void XmlDeserialize(XmlNode node)
        {
            // The base reads the two flags with the other attributes; the steps before this one
            // are added back when each of them reads its own FollowActivities.
            base.XmlDeserialize(node);
        }

        /// <summary>///Xml串行化函数///</summary>
        /// <param name="Writer">Xml书写器</param>
        public override void XmlSerialize(XmlTextWriter Writer)
        {
            // Only the base output is written; the predecessor table and the two flags get no
            // extra handling here.
            base.XmlSerialize(Writer);
        }
        #endregion
    }
}
