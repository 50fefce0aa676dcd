
namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 创建超时的接口定义
    /// </summary>
    public interface IWFTimeoutable
    {
        /// <summary>
        /// 增加超时活动
        /// </summary>
        /// <param name="activity"></param>
        void AddTimeoutActivity(IWFActivityDefinition activity);
        /// <summary>
        /// 移除所有超时活动
        /// </summary>
        void RemoveAllTimeoutActivities();
        /// <summary>
        /// 移除超时活动
        /// </summary>
        /// <param name="name"></param>
        void RemoveTimeoutActivity(string name);
        /// <summary>
        /// 超时配置
        /// </summary>
        WFTimeDuration DurationTime { get; set; }
        /// <summary>
        /// 超时活动
        /// </summary>
        IWFActivityDefinition[] TimeoutActivities { get; }
    }
}
