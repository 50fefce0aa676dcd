/*
 * Read-only queries over an organization of users, departments, duties, roles and groups. It
 * covers member lists by department, duty or both, users of a role or group, reverse lookups of
 * which units a user belongs to, single lookups that accept either an id or a name, and full loads
 * of each kind. Lists come back as untyped IList, so callers must cast the elements themselves.
 */
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFOrganization.
	/// </summary>
	public interface IWFOrganization
	{
		#region Member
		/// <summary>
		/// The includeParttime flag is given on each call; it appears on every department and duty
		/// membership query in this interface, but not on the role or group ones.
		/// </summary>
		IList GetMemberInDepartment(string departmentid,bool includeParttime);
		IList GetMemberInDuty(string dutyid,bool includeParttime);
		IList GetMemberInDepartmentAndDuty(string Departmentid,string Dutyid,bool includeParttime);

		#endregion

		#region Role
		IList GetUsersInRole(string roleid);
		#endregion

		#region Group
		IList GetUsersinGroup(string groupid);

		#endregion

		#region User

		/// <summary>
		/// 可以使用用户登录名或id来查找
		/// </summary>
		/// <param name="idOrloginName"></param>
		/// <returns></returns>
		WFUser FindUser(string idOrloginName);

		#endregion

		#region Department

		/// <summary>
		/// 可以使用部门名或id来查找
		/// </summary>
		/// <param name="idorName"></param>
		/// <returns></returns>
		WFDepartment GetDepartment(string idorName);

		#endregion

		#region 组织架构查询

		IList GetDepartmentofUser(string userid,bool includeParttime);

		IList GetDutyofUser(string userid,bool includeParttime);

		IList GetRoleofUser(string userid);

		IList GetGroupofUser(string userid);

		/// <summary>
		/// Takes a user id and a department id together and returns a single WFUser rather than a
		/// list.
		/// </summary>
		WFUser GetRelateUser(string userid,string departmentid);

		IList LoadDepartment();

		IList LoadDuty();

		IList LoadRole();

		IList LoadGroup();

		IList LoadUser();
		#endregion

		#region Duty

		WFDuty GetDuty(string idorName);

		#endregion

		#region Role

		WFRole GetRole(string idorName);

		#endregion

		#region Group

		WFGroup GetGroup(string idorName);

		#endregion

		#region 高级
		IList GetSubDepartments(string departmentid);
		#endregion

	}
}
