namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 工作流状态
    /// </summary>
    public enum ProcessStates
    {
        /// <summary>
        /// Created : 创建工作流实例完成
        /// </summary>
        Created = 0,
        /// <summary>
        /// Initialization :流程初始化
        /// </summary>
        Initialization = 1,
        /// <summary>
        /// Load : 工作流实例开始运行
        /// </summary>
        Load = 2,
        /// <summary>
        /// Running : 流程运行中
        /// </summary>
        Running = 3,
        /// <summary>
        /// Complete :流程遍历结束
        /// </summary>
        Complete = 4,
        /// <summary>
        /// Cancel :流程取消
        /// </summary>
        Cancel = 5,
        Suspended = 6,
        Initial = Initialization, Open = Initialization, Assigned = Load,
        Completed = Complete, Canceled = Cancel, Terminated = Cancel
    }
}
