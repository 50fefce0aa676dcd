namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskStates
    {
        /// <summary>
        /// Assign :任务已指派
        /// </summary>
        Assign= 0,
        /// <summary>
        /// Reassign :任务改派
        /// </summary>
        Reassign = 1,
        /// <summary>
        /// Complete :任务完成
        /// </summary>
        Complete = 2,
        /// <summary>
        /// Cancel :任务取消
        /// </summary>
        Cancel = 3,
        /// <summary>
        /// Remind:催办
        /// </summary>
        Remind=4,
        COMMISSION = Reassign, COMPLETED = Complete, Completed = Complete,
        CANCEL = Cancel, Canceled = Cancel, Cancelled = Cancel, REMIND = Remind,
    }
}
