/*
 * Adds write operations to the organization queries: add, edit and remove for users, roles,
 * departments, duties and groups, plus proxy records with per-process entries and the membership
 * links between users and units. Every Add method returns a string, and every Remove method takes
 * a string id, except the link and proxy-process removals, which take the pair of keys they link.
 */
using System.Collections;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFOrganizationApp.
	/// </summary>
	public interface IWFOrganizationApp:IWFOrganization
	{
		#region User
		string AddUser(WFUser user);

		void EditUser(WFUser user);

		/// <summary>
		/// 可以使用用户登录名或id来查找用户修改口令
		/// </summary>
		/// <param name="idOrloginName"></param>
		/// <param name="oldPsw"></param>
		/// <param name="newPsw"></param>
		/// <returns></returns>
		bool ChangePsw(string idOrloginName,string oldPsw,string newPsw);

		void RemoveUser(string id);

		#endregion

		#region Role

		string AddRole(WFRole role);

		void RemoveRole(string id);

		void EditRole(WFRole role);
		
		#endregion

		#region Department

		string AddDepartment(WFDepartment department);

		void RemoveDepartment(string id);

		void EditDepartment(WFDepartment department);

		#endregion

		#region Duty

		string AddDuty(WFDuty duty);

		void RemoveDuty(string id);

		void EditDuty(WFDuty duty);

		#endregion

		#region Group

		string AddGroup(WFGroup group);

		void RemoveGroup(string id);

		void EditGroup(WFGroup group);
		#endregion

		#region Proxy

		string AddProxy(WFProxy Proxy);

		/// <summary>
		/// A proxy's process entries are keyed by the proxy id and a process name; RemoveProxyProc
		/// takes the same pair, and LoadProxyProc lists them.
		/// </summary>
		string AddProxyProc (string proxyid,string procname);

		void RemoveProxy (string id);

		void RemoveProxyProc (string proxyid,string procname);

		void EditProxy (WFProxy Proxy);
		
		void CancelProxy (string id);
		#endregion

		#region 组织架构

		/// <summary>
		/// Department and duty are linked in one call together with relateuserid and the parttime
		/// flag, while removal is split into RemoveUserFromDepartment and RemoveUserFromDuty.
		/// </summary>
		void AddUserToDepartDuty(string Departmentid,string Dutyid,string userid,string relateuserid,bool parttime);

		void AddUserToRole(string Roleid,string Userid);

		void AddUserToGroup(string groupid,string userid);

		void RemoveUserFromDepartment(string Departmentid,string Userid);

		void RemoveUserFromDuty(string Dutyid,string Userid);

		void RemoveUserFromRole(string Roleid,string Userid);

		void RemoveUserFromGroup(string Groupid,string Userid);

		#endregion

		#region 高级
		IList LoadProxy(string useridorloginname);
		/// <summary>
		/// This is the only member here returning a generic IList&lt;string&gt;, which is why
		/// System.Collections.Generic is imported.
		/// </summary>
		IList <string >LoadProxyProc (string proxyid);

		WFProxy GetProxy (string id);
		#endregion
	}
}
