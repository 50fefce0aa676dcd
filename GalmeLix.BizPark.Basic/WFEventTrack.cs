/*
 * Records one sent transition: the constructor sets a GUID ID and the send time, and callers fill
 * in the sender step ID, remark, token and IP. Every member is a plain accessor with no checks,
 * and the ID and send date can both be overwritten after construction.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 流程连线环境跟踪对象。
    /// </summary>
    [Serializable]
    public class WFEventTrack 
    {
        /// <summary>
        /// 会话编号。
        /// </summary>
        private string m_ID;
        /// <summary>
        /// 发送者-步骤对象编号。
        /// </summary>
        private string m_Sender;
        /// <summary>
        /// 连线备注。
        /// </summary>
        private string m_Remark;
        /// <summary>
        /// 发送日期。
        /// </summary>
        private DateTime m_SendDate;
        /// <summary>
        /// 构造函数。
        /// </summary>
        public WFEventTrack()
        {
            // SendDate is the local time at construction, not UTC; set it explicitly when
            // rebuilding an older track.
            m_ID = IDActor.GetGuid();
            m_SendDate = DateTime.Now;
        }

        /// <summary>
        /// 会话编号。
        /// </summary>
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }

        }

        /// <summary>
        /// 发送者-步骤对象编号。
        /// </summary>
        public string Sender
        {
            get { return m_Sender; }
            set { m_Sender = value; }
        }

        /// <summary>
        /// 连线备注。
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }

        /// <summary>
        /// 发送日期。
        /// </summary>
        public DateTime SendDate
        {
            get { return m_SendDate; }
            set { m_SendDate = value; }
        }

        /// <summary>
        /// 令牌编码。
        /// </summary>
        private string m_Token;
        /// <summary>
        /// Token string supplied by callers, stored and returned without any check.
        /// </summary>
        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }

        private string m_IP;
        /// <summary>
        /// Client IP kept as a string exactly as given, with no parsing or format check.
        /// </summary>
        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; }

        }
    }
}
