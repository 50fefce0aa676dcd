namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 代理状态
    /// </summary>
    public enum ProxyState
    {
        /// <summary>
        /// 有效
        /// </summary>
        valid = 0,
        /// <summary>
        /// 无效
        /// </summary>
        invalid=1,
        INVALIDATE = invalid
    }
}
