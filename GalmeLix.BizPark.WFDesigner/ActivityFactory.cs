namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Reflection;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 活动工厂
    /// </summary>
    [Serializable]
    public class ActivityFactory : ActivityConstants
    {
        private IWFProcessDefinition m_Process;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="process"></param>
        public ActivityFactory(IWFProcessDefinition process)
        {
            this.m_Process = process;
        }

        /// <summary>
        /// 创建活动
        /// </summary>
        /// <param name="activityName"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        public IWFActivityDefinition CreateActivity(string activityName, string Token)
        {
            if (Constants.Version != ResourceStrings.SupportedVersion)
            {
                return null;
            }
            IWFActivityDefinition activity = null;
            // Token is compared case-insensitively, so "start" and "START" also hit the
            // single-start rule.
            if (string.Compare(Token, "Start", true) == 0)
            {
                if (this.m_Process.StartActivity != null)
                {
                    throw new Exception("流程中已经存在开始活动");
                }
            }
            else if ((string.Compare(Token, "End", true) == 0) && (this.m_Process.EndActivity != null))
            {
                throw new Exception("流程中已经存在结束活动");
            }
            // The type is resolved as "GalmeLix.BizPark.WFDesigner." + Token + "Activity", e.g.
            // "End" gives EndActivity; with throwOnError true an unknown token throws instead of
            // returning null.
            Type type = Type.GetType("GalmeLix.BizPark.WFDesigner." + Token + "Activity", true, true);
            if (type != null)
            {
                // The activity type must have a public constructor taking one string, the activity
                // name.
                object instance = type.GetConstructor(new Type[] { typeof(string) }).Invoke(new object[] { activityName });
                if (instance != null)
                {
                    activity = instance as IWFActivityDefinition;
                    // A created type that does not implement IWFActivityDefinition makes the cast
                    // null, so this line throws.
                    activity.Process = this.m_Process;
                }
            }
            return activity;
        }
    }
}
