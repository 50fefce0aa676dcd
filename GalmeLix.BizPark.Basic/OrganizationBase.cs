/*
 * Reads the organisation model from the database: users, departments, duties, roles and groups,
 * and the relation rows that link users to them. Every method creates its own session from the
 * factory, does its work inside a try, and hands the session back in finally, so no session is
 * kept between calls. Membership lookups first load the relation rows that match the given ids,
 * then load each linked entity by its key through the same session. Single-entity lookups first
 * try the argument as a key and fall back to a query on the name or login-name column.
 */
using System;
using System.Collections;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// 组织结构基类
    /// </summary>
    [Serializable()]
    public class OrganizationBase : IWFOrganization
    {
        /// <summary>
        /// 本地存储
        /// </summary>
        private DBSessionFactory m_DBFactory;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrganizationBase()
        {
            // This factory is the class's only state; each call creates a fresh session from it
            // and reclaims that session before returning.
            m_DBFactory = DBSessionFactory.GetGlobalFactory();
        }

        #region IOrganization 成员
        /// <summary>
        /// 取得部门中的人员（仅用户）
        /// </summary>
        /// <param name="departmentid">部门id</param>
        /// <param name="includeParttime">是否包括兼职人员，true包括</param>
        /// <returns>人员列表（WFUser）</returns>
        public IList GetMemberInDepartment(string departmentid, bool includeParttime)
        {
            // The list starts empty, so a department with no matching relation rows gives an empty
            // list rather than null.
            IList al = new ArrayList();

            // The session is created before the try so that the finally block can reclaim it even
            // if building the query, opening or loading fails.
            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                // Matches relation rows by department id; when includeParttime is false, a second
                // condition requiring parttime to be false is added.
                exp.SimpleExpression(ExpressionType.Equal, "departmentid", departmentid);
                if (!includeParttime)
                {
                    exp.SimpleExpression(ExpressionType.Equal, "parttime", false);
                }

                // The query is fully built before the session is opened, and the same open session
                // serves the relation load and every user load below.
                mySession.Open();
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    // The `as` cast with a null check skips any entry that is not a relation row.
                    WFDepartDutyRelation drr = list[i] as WFDepartDutyRelation;
                    if (drr != null)
                    {
                        // Each user is loaded by key, one load per relation row, so a user with
                        // two duties in this department is added twice, once for each row.
                        WFUser user = mySession.Load(typeof(WFUser), drr.Userid, false) as WFUser;
                        // CustomAttr1 receives the duty id of this row and CustomAttr2 the
                        // part-time flag as text, so callers can tell which link produced each
                        // entry. The relation row must point to an existing user, or this
                        // assignment throws and the exception reaches the caller.
                        user.CustomAttr1 = drr.Dutyid;
                        user.CustomAttr2 = drr.Parttime.ToString(); 
                        
                        al.Add(user);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the single-entity lookups, this method does not log; the exception goes
                // straight to the caller after finally has reclaimed the session.
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 取得角色组中的人员（仅用户）
        /// </summary>
        /// <param name="dutyid">角色组id</param>
        /// <param name="includeParttime">是否包括兼职人员，true包括</param>
        /// <returns>人员列表（WFUser）</returns>
        public IList GetMemberInDuty(string dutyid, bool includeParttime)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                // Same query shape as GetMemberInDepartment, but the rows are filtered on duty id
                // instead of department id.
                exp.SimpleExpression(ExpressionType.Equal, "dutyid", dutyid);
                if (!includeParttime)
                {
                    exp.SimpleExpression(ExpressionType.Equal, "parttime", false);
                }

                mySession.Open();
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFDepartDutyRelation drr = list[i] as WFDepartDutyRelation;
                    if (drr != null)
                    {
                        WFUser user = mySession.Load(typeof(WFUser), drr.Userid, false) as WFUser;
                        // Here CustomAttr1 carries the department id, the opposite of
                        // GetMemberInDepartment, so the attribute means the other side of the
                        // link.
                        user.CustomAttr1 = drr.Departmentid;
                        user.CustomAttr2 = drr.Parttime.ToString(); 
                        al.Add(user);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 取得角色组和部门所在交叉组中的人员（仅用户）
        /// </summary>
        /// <param name="Departmentid">Departmentid</param>
        /// <param name="Dutyid">Dutyid</param>
        /// <param name="includeParttime">是否包括兼职人员，true包括</param>
        /// <returns>人员列表（WFUser）</returns>
        public IList GetMemberInDepartmentAndDuty(string Departmentid,string Dutyid, bool includeParttime)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                // Both ids are added as conditions on the same relation row, so only users linked
                // through a row that holds this department and this duty together are returned.
                exp.SimpleExpression(ExpressionType.Equal, "departmentid", Departmentid);
                exp.SimpleExpression(ExpressionType.Equal, "dutyid", Dutyid);
                if (!includeParttime)
                {
                    exp.SimpleExpression(ExpressionType.Equal, "parttime", false);
                }

                mySession.Open();
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFDepartDutyRelation drr = list[i] as WFDepartDutyRelation;
                    if (drr != null)
                    {
                        WFUser user = mySession.Load(typeof(WFUser), drr.Userid, false) as WFUser;
                        // Because of the filter above, CustomAttr1 always equals the Departmentid
                        // argument here.
                        user.CustomAttr1 = drr.Departmentid;
                        user.CustomAttr2 = drr.Parttime.ToString(); 
                        al.Add(user);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }

        /// <summary>
        /// 得到角色中的人员
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <returns></returns>
        public IList GetUsersInRole(string roleid)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // This method opens the session before building the expression; the other relation
                // lookups open it just before the load.
                mySession.Open();
                Expression exp = new Expression(typeof(WFRoleRelation));
                exp.SimpleExpression(ExpressionType.Equal, "roleid", roleid);
                IList list = mySession.Load(typeof(WFRoleRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFRoleRelation rr = list[i] as WFRoleRelation;
                    if (rr != null)
                    {
                        // The loaded object is added without a cast, so a role relation whose user
                        // cannot be loaded adds whatever Load returns for that key.
                        al.Add(mySession.Load(typeof(WFUser), rr.Userid, false));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }

        /// <summary>
        /// 得到工作组中的人员
        /// </summary>
        /// <param name="groupid">工作组id</param>
        /// <returns></returns>
        public IList GetUsersinGroup(string groupid)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                Expression exp = new Expression(typeof(WFGroupRelation));
                // Group membership lives in its own relation rows, separate from the department
                // and duty links, and has no part-time filter.
                exp.SimpleExpression(ExpressionType.Equal, "groupid", groupid);
                IList list = mySession.Load(typeof(WFGroupRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFGroupRelation gr = list[i] as WFGroupRelation;
                    if (gr != null)
                    {
                        // One user load per group relation row; a user listed twice in the group
                        // appears twice.
                        al.Add(mySession.Load(typeof(WFUser), gr.Userid, false));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 根据用户信息得到用户的信息
        /// </summary>
        /// <param name="idOrloginName">用户ID</param>
        /// <returns></returns>
        public WFUser FindUser(string idOrloginName)
        {
            WFUser user = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                // The argument is first treated as a primary key. For example, passing a login
                // name that is not also a user id makes this load return null and triggers the
                // fallback below.
                object o = mySession.Load(typeof(WFUser), idOrloginName, false);
                if (o == null)
                {
                    Expression exp = new Expression(typeof(WFUser));
                    exp.SimpleExpression(ExpressionType.Equal, "loginname", idOrloginName);
                    // When several users share the login name, only the first row returned is
                    // used.
                    IList list = mySession.Load(typeof(WFUser), exp, false);
                    if (list.Count > 0)
                    {
                        user = list[0] as WFUser;
                    }
                }
                else
                {
                    user = o as WFUser;
                }
            }
            catch (Exception ex)
            {
                //- 将错误信息写入日志文件
                Logger.Write(ex);
                // Failures are logged here before being rethrown; the session is still reclaimed
                // in finally.
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return user;
        }

        /// <summary>
        /// 取得部门属性
        /// </summary>
        /// <param name="idorName">部门id或部门名称</param>
        /// <returns>部门属性</returns>
        public WFDepartment GetDepartment(string idorName)
        {
            WFDepartment ud = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                // Same key-then-name lookup as FindUser, but the fallback matches the department's
                // name column.
                object o = mySession.Load(typeof(WFDepartment), idorName, false);
                if (o == null)
                {
                    Expression exp = new Expression(typeof(WFDepartment));
                    exp.SimpleExpression(ExpressionType.Equal, "name", idorName);
                    IList list = mySession.Load(typeof(WFDepartment), exp, false);
                    if (list.Count > 0)
                    {
                        // If several departments share a name, the first one returned wins; no
                        // match leaves the result null.
                        ud = list[0] as WFDepartment;
                    }
                }
                else
                {
                    ud = o as WFDepartment;
                }
            }
            catch (Exception ex)
            {
                //- 将错误信息写入日志文件
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return ud;
        }

        /// <summary>
        /// 得到用户所在部门
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <param name="includeParttime">是否包括兼职人员，true包括</param>
        /// <returns>部门列表（WFDepartment）</returns>
        public IList GetDepartmentofUser(string userid, bool includeParttime)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                // Filters relation rows by user; the same part-time rule as the member lookups
                // applies.
                exp.SimpleExpression(ExpressionType.Equal, "userid", userid);
                if (!includeParttime)
                {
                    exp.SimpleExpression(ExpressionType.Equal, "parttime", false);
                }

                mySession.Open();
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFDepartDutyRelation drr = list[i] as WFDepartDutyRelation;
                    if (drr != null)
                    {
                        // One department load per relation row. A user who holds two duties in one
                        // department gets that department twice, each copy tagged with its own
                        // part-time text in CustomAttr2.
                        WFDepartment department = mySession.Load(typeof(WFDepartment), drr.Departmentid, false) as WFDepartment;
                        department.CustomAttr2 = drr.Parttime.ToString();
                        al.Add(department);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 得到用户的所有角色组
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <param name="includeParttime">是否包括兼职人员，true包括</param>
        /// <returns>角色组列表（WFDuty）</returns>
        public IList GetDutyofUser(string userid, bool includeParttime)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                exp.SimpleExpression(ExpressionType.Equal, "userid", userid);
                if (!includeParttime)
                {
                    exp.SimpleExpression(ExpressionType.Equal, "parttime", false);
                }

                mySession.Open();
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFDepartDutyRelation drr = list[i] as WFDepartDutyRelation;
                    if (drr != null)
                    {
                        // Mirrors GetDepartmentofUser but loads the duty side of each relation
                        // row; here too only CustomAttr2 is set.
                        WFDuty duty = mySession.Load(typeof(WFDuty), drr.Dutyid, false) as WFDuty;
                        duty.CustomAttr2 = drr.Parttime.ToString();
                        al.Add(duty);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 得到用户所在的角色
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns>角色列表（WFRole）</returns>
        public IList GetRoleofUser(string userid)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFRoleRelation));
                exp.SimpleExpression(ExpressionType.Equal, "userid", userid);
                mySession.Open();
                // Role relations are read by user id; the roles are then loaded one by one by
                // Roleid.
                IList list = mySession.Load(typeof(WFRoleRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFRoleRelation rr = list[i] as WFRoleRelation;
                    if (rr != null)
                    {
                        // No part-time concept applies to roles, so every role relation of the
                        // user counts.
                        al.Add(mySession.Load(typeof(WFRole), rr.Roleid, false));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 得到用户的工作组列表
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns>工作组列表（WFGroup）</returns>
        public IList GetGroupofUser(string userid)
        {
            IList al = new ArrayList();

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFGroupRelation));
                exp.SimpleExpression(ExpressionType.Equal, "userid", userid);
                mySession.Open();
                // Group relations are read by user id and each group is loaded by its Groupid.
                IList list = mySession.Load(typeof(WFGroupRelation), exp, true);
                for (int i = 0; i < list.Count; i++)
                {
                    WFGroupRelation gr = list[i] as WFGroupRelation;
                    if (gr != null)
                    {
                        al.Add(mySession.Load(typeof(WFGroup), gr.Groupid, false));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 得到相关用户
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <param name="departmentid">部门id</param>
        /// <returns>相关用户（WFUser）</returns>
        public WFUser GetRelateUser(string userid, string departmentid)
        {
            WFUser user = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                Expression exp = new Expression(typeof(WFDepartDutyRelation));
                exp.SimpleExpression(ExpressionType.Equal, "userid", userid);
                exp.SimpleExpression(ExpressionType.Equal, "departmentid", departmentid);
                mySession.Open();
                // Matches the relation row that links this user to this department, whatever the
                // duty.
                IList list = mySession.Load(typeof(WFDepartDutyRelation), exp, true);
                // Only the first matching row is used, so a user with several duties in the
                // department gets the related user of whichever row is returned first; no row
                // leaves the result null.
                if (list.Count > 0)
                {
                    WFDepartDutyRelation drr = list[0] as WFDepartDutyRelation;
                    // RelateUserid on that row names the related user; if it does not match a
                    // user, the `as` cast leaves the result null.
                    user = mySession.Load(typeof(WFUser), drr.RelateUserid, false) as WFUser;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return user;
        }
        /// <summary>
        /// 取得所有的部门
        /// </summary>
        /// <returns>部门列表</returns>
        public IList LoadDepartment()
        {
            IList al = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // Loads every department with no filter; the null initial value is only returned
                // if an exception occurs, and in that case it is rethrown instead.
                al = mySession.Load(typeof(WFDepartment), true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }

        /// <summary>
        /// 取得所有的角色组
        /// </summary>
        /// <returns>角色组列表（WFDuty）</returns>
        public IList LoadDuty()
        {
            IList al = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // Unfiltered load of all duties, following the same pattern as LoadDepartment.
                al = mySession.Load(typeof(WFDuty), true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 取得所有的角色
        /// </summary>
        /// <returns>角色列表（WFRole）</returns>
        public IList LoadRole()
        {
            IList al = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // Unfiltered load of all roles.
                al = mySession.Load(typeof(WFRole), true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 取得所有的工作组
        /// </summary>
        /// <returns>工作组列表（WFGroup）</returns>
        public IList LoadGroup()
        {
            IList al = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // Unfiltered load of all groups.
                al = mySession.Load(typeof(WFGroup), true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }
        /// <summary>
        /// 取得所有用户
        /// </summary>
        /// <returns>用户列表（WFUser）</returns>
        public IList LoadUser()
        {
            IList al = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                // Unfiltered load of all users; the result can be large, since no paging or filter
                // is applied.
                al = mySession.Load(typeof(WFUser), true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return al;
        }

        /// <summary>
        /// 取得角色组属性
        /// </summary>
        /// <param name="idorName">角色组id或角色组名称</param>
        /// <returns>角色组属性</returns>
        public WFDuty GetDuty(string idorName)
        {
            WFDuty ud = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                // Key lookup first; on a miss the duty's name column is searched.
                object o = mySession.Load(typeof(WFDuty), idorName, false);
                if (o == null)
                {
                    Expression exp = new Expression(typeof(WFDuty));
                    // The name fallback makes a duty whose name equals another duty's id
                    // unreachable by name, since the key match is tried first.
                    exp.SimpleExpression(ExpressionType.Equal, "name", idorName);
                    IList list = mySession.Load(typeof(WFDuty), exp, false);
                    if (list.Count > 0)
                    {
                        ud = list[0] as WFDuty;
                    }
                }
                else
                {
                    ud = o as WFDuty;
                }
            }
            catch (Exception ex)
            {
                //- 将错误信息写入日志文件
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return ud;
        }
        /// <summary>
        /// 取得角色属性
        /// </summary>
        /// <param name="idorName">角色id或角色名称</param>
        /// <returns>角色属性</returns>
        public WFRole GetRole(string idorName)
        {
            WFRole ud = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {

                mySession.Open();
                // Key lookup first, then name, as in GetDuty.
                object o = mySession.Load(typeof(WFRole), idorName, false);
                if (o == null)
                {
                    Expression exp = new Expression(typeof(WFRole));
                    exp.SimpleExpression(ExpressionType.Equal, "name", idorName);
                    // First role with a matching name wins; no match returns null.
                    IList list = mySession.Load(typeof(WFRole), exp, false);
                    if (list.Count > 0)
                    {
                        ud = list[0] as WFRole;
                    }
                }
                else
                {
                    ud = o as WFRole;
                }
            }
            catch (Exception ex)
            {
                //- 将错误信息写入日志文件
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return ud;
        }
        /// <summary>
        /// 取得工作组属性
        /// </summary>
        /// <param name="idorName">工作组id或工作组名称</param>
        /// <returns>工作组属性</returns>
        public WFGroup GetGroup(string idorName)
        {
            WFGroup ud = null;

            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                // Key lookup first, then name, as in the other single-entity getters.
                object o = mySession.Load(typeof(WFGroup), idorName, false);
                if (o == null)
                {
                    Expression exp = new Expression(typeof(WFGroup));
                    exp.SimpleExpression(ExpressionType.Equal, "name", idorName);
                    // First group with a matching name wins; no match returns null.
                    IList list = mySession.Load(typeof(WFGroup), exp, false);
                    if (list.Count > 0)
                    {
                        ud = list[0] as WFGroup;
                    }
                }
                else
                {
                    ud = o as WFGroup;
                }
            }
            catch (Exception ex)
            {
                //- 将错误信息写入日志文件
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return ud;
        }
        /// <summary>
        /// 取得具体部门的直接下属部门
        /// </summary>
        /// <param name="departmentid">部门ID</param>
        /// <returns>下属部门列表（WFDepartment）</returns>
        public IList GetSubDepartments(string departmentid)
        {
            // The empty list is replaced by the result of the load below.
            IList subDepts = new ArrayList();
            ISession mySession = m_DBFactory.CreateSoonSession();
            try
            {
                mySession.Open();
                Expression exp = new Expression(typeof(WFDepartment));
                // Matches only departments whose parentid equals the given id, so just one level
                // is returned; grandchildren need further calls with each child's id.
                exp.SimpleExpression(ExpressionType.Equal, "parentid", departmentid);
                subDepts = mySession.Load(typeof(WFDepartment), exp, true);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw ex;
            }
            finally
            {
                //- 释放资源
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref mySession);
            }

            //- 返回结果
            return subDepts;
        }
        #endregion

    }
}
