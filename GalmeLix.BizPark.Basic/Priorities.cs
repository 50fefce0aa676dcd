namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 任务优先级
    /// </summary>
    public enum Priorities
    {
        /// <summary>
        /// Low :优先级低
        /// </summary>
        Low = 0,
        /// <summary>
        /// Normal :优先级为正常
        /// </summary>
        Normal = 1,
        /// <summary>
        /// High :优先级高
        /// </summary>
        High = 2,
        HIGH = High
    }
}
