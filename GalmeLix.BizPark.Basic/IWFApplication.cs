using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 流程应用接口：流程、组织和数据库三方面的服务由同一个应用对象提供
	/// </summary>
	public interface IWFApplication : IWFProcessApp, IWFOrganizationApp, IWFDataBaseApp
	{
		/// <summary>
		/// 得到用户所在的主部门（不包括兼职）
		/// </summary>
		IList GetDepartmentofUser(string userid);
	}
}
