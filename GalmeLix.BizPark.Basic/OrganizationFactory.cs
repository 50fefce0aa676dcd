/*
 * Lazily creates and caches a single process-wide IWFOrganization implementation chosen by the
 * WorkFlowOrgApi app setting. When the setting is empty it uses OrganizationBase; otherwise it
 * uses a type named in the decrypted setting, taken from an assembly that AssemblyWatcher already
 * holds.
 */
using System;
using GalmeLix.BizPark.Basic;
using System.Reflection;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 组织结构工厂类
    /// </summary>
    public class OrganizationFactory
    {
        /// <summary>
        /// Shared by all callers once set; it stays null after a failed creation, so the next call
        /// tries again.
        /// </summary>
        private static IWFOrganization m_implOrganization;
        private static readonly object m_Lock = new object();
        /// <summary>
        /// 获得单实例
        /// </summary>
        /// <returns>获得的组织结构处理单实例，失败时为null</returns>
        public static IWFOrganization GetOrganizationApp()
        {
            // Creation is serialised, so concurrent first calls share one instance.
            lock (m_Lock)
            {
                if (m_implOrganization == null)
                {
                    System.Type oType = null;
                    string apiClassSetting = ConfigActor.GetAppSettingValue("WorkFlowOrgApi", string.Empty);
                    try
                    {
                        if (string.IsNullOrEmpty(apiClassSetting))
                            oType = System.Type.GetType("GalmeLix.BizPark.Basic.OrganizationBase, GalmeLix.BizPark.Basic", true, true);
                        else
                        {
                            // The decrypted setting is split on ';'; element 0 is the assembly key
                            // looked up in AssemblyWatcher and element 1 is the type name.
                            string[] arrClassAndAssembily = CryptActor.DESDecrypt(apiClassSetting, string.Empty, string.Empty).Split(new char[] { ';' });
                            Assembly assTmp;
                            if (AssemblyWatcher.Instance.Assemblies.TryGetValue(arrClassAndAssembily[0], out assTmp))
                                oType = assTmp.GetType(arrClassAndAssembily[1], true, true);
                            else
                                throw new Exception("WorkFlowOrgApi不正确，配置为：" + apiClassSetting);
                        }

                        if (oType != null)
                        {
                            // Requires a public parameterless constructor; without one,
                            // GetConstructor returns null, the Invoke call throws, and the catch
                            // below logs the error.
                            Object o = oType.GetConstructor(new Type[] { }).Invoke(new object[] { });
                            if (o != null)
                            {
                                // A type that does not implement IWFOrganization yields null here,
                                // so the field stays unset.
                                m_implOrganization = o as IWFOrganization;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors are logged but not rethrown, so callers receive null.
                        Logger.Write(e);
                    }
                }
            }

            // Returns null whenever creation failed.
            return m_implOrganization;
        }
    }


}
