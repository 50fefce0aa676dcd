namespace GalmeLix.BizPark.WFDesigner
{
    using System;

    /// <summary>
    /// 活动常量
    /// </summary>
    [Serializable]
    public class ActivityConstants
    {
    }
}
