namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 运行状态
    /// </summary>
    public enum RunningStates
    {
        /// <summary>
        /// Running :运行中
        /// </summary>
        Running = 0,
        /// <summary>
        /// Pause :挂起
        /// </summary>
        Pause = 1,
        /// <summary>
        /// Stopped :手工终止（管理员强制终止流程）
        /// </summary>
        Stopped = 2,
        Aborted = 3,
        Terminated = 4,
        Uncompleted = Running, Tinit = Running, Pending = Running,
        Paused = Pause, Completed = Stopped, Executed = Stopped
    }
}
