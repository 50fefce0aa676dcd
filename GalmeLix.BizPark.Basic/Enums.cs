namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 授权类型
    /// </summary>
    public enum LisenceMode
    {
        /// <summary>
        /// 试用
        /// </summary>
        Evaluation = 0x7BE,
        /// <summary>
        /// 正式
        /// </summary>
        Official = 0x7DC,
    }

    /// <summary>
    /// 时间类型
    /// </summary>
    public enum TimeUnit
    {
        /// <summary>
        /// 秒
        /// </summary>
        Second,
        /// <summary>
        /// 分钟
        /// </summary>
        Minute,
        /// <summary>
        /// 小时
        /// </summary>
        Hour,
        /// <summary>
        /// 天
        /// </summary>
        Day,
        /// <summary>
        /// 周
        /// </summary>
        Week,
        Millisecond
    }

    /// <summary>
    /// 常用注册表键值
    /// </summary>
    public enum RegeditKeys
    {
        /// <summary>
        /// 系统注册表
        /// </summary>
        HKEY_LOCAL_MACHINE = 0,
        /// <summary>
        /// 文件系统注册表
        /// </summary>
        HKEY_CLASSES_ROOT = 1,
        /// <summary>
        /// 当前用户注册表
        /// </summary>
        HKEY_CURRENT_USER = 2,
        /// <summary>
        /// 用户注册表
        /// </summary>
        HKEY_USERS = 3,
        /// <summary>
        /// 当前用户硬件注册表
        /// </summary>
        HKEY_CURRENT_CONFIG = 4,
        LocalMachine = HKEY_LOCAL_MACHINE,
    }
}
