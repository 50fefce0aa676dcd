

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 投票活动定义
    /// </summary>
    public interface IWFVote
    {
        /// <summary>
        /// 增加投票者
        /// </summary>
        /// <param name="Warder"></param>
        void AddWarder(WFWarder Warder);
        /// <summary>
        /// 查找投票者
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        WFWarder FindWarder(string name);
        /// <summary>
        /// 移除所有投票者
        /// </summary>
        void RemoveAllWarders();
        /// <summary>
        /// 移除投票者
        /// </summary>
        /// <param name="name"></param>
        void RemoveWarder(string name);
        /// <summary>
        /// 投票者集合
        /// </summary>
        WFWarder[] Warders { get; }
        /// <summary>
        /// 投票结后续活动
        /// </summary>
        IWFActivityDefinition[] FollowActivities { get; }
    }
}
