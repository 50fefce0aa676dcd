using System.Collections.Generic;


namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 具有TaskChannel实现自动创建任务的接口定义
    /// </summary>
    public interface IWFTaskable
    {
        /// <summary>
        /// 创建任务时附带注释
        /// </summary>
        string Task { get; set; }
        /// <summary>
        /// 创建任务时办理人参与
        /// </summary>
        IList<WFParticipantDefinition> Participant { get; }
        /// <summary>
        /// 创建任务时任务的优先级
        /// </summary>
        Priorities Priority { get; set; }
        /// <summary>
        /// 创建任务时参与办理人数
        /// </summary>
        int NumofParticipants { get; set; }
        /// <summary>
        /// 创建任务时是否自动跳过
        /// </summary>
        bool AutoComplateWithoutParticipant { get; set; }
        /// <summary>
        /// 自动跳过次数
        /// </summary>
        int AutoComplateTimes { get; set; }
        /// <summary>
        /// 创建任务时允许重复参与办理的人
        /// </summary>
        bool ReuseParticipant { get; set; }
        /// <summary>
        /// 创建任务时是否并行
        /// </summary>
        bool Parallel { get; set; }
    }
}
