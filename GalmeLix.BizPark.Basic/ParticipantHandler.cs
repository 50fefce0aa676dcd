/*
 * Turns a workflow activity's participant definitions into groups of users. GetParticipants first
 * tries to reuse the handlers of the activity's completed tasks. Otherwise it resolves each
 * definition by dispatching every item, through reflection, to a private On<Type> method; those
 * methods share _UserList, _DisplaynameCollect and _DutyParticipantList, which are cleared per
 * definition. Non-duty items run first in definition order, then the duty items that no department
 * item has consumed. Rules that name users merge them into _UserList, while department, duty,
 * group and role rules go through CombineList or OnDepartments and narrow it to an intersection.
 */
namespace GalmeLix.BizPark.Basic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// 工作流扩展性:参与者处理方法的默认实现
    /// </summary>
    [Serializable]
    internal class ParticipantHandler : IParticipantHandler
    {
        /// <summary>
        /// Marker that OnDepartment writes onto a duty item once it has paired that duty with a
        /// department. The duty pass in GetParticipants skips items carrying it, so the duty is not
        /// applied again as a plain duty rule. The mark is written on the definition item itself.
        /// </summary>
        private const string TAG = "pass";
        /// <summary>
        /// Result list, created in the constructor and never cleared, so repeated GetParticipants
        /// calls on one handler append to it.
        /// </summary>
        private IList<WFParticipants> _ParticipantsList = null;
        /// <summary>
        /// Users found for the current definition, keyed by user ID so a user appears once.
        /// CombineList and OnDepartments replace the whole dictionary rather than only changing its
        /// entries.
        /// </summary>
        private IDictionary<string, WFParticipant> _UserList = null;
        /// <summary>
        /// Names of rules and users met for the current definition, in first-seen order without
        /// duplicates; they are joined into the display name of a shared group.
        /// </summary>
        private IList<String> _DisplaynameCollect = new List<String>();
        /// <summary>
        /// Duty items of the current definition, gathered before any item runs so that OnDepartment
        /// can pair its department with each of them.
        /// </summary>
        private IList<WFParticipantdefItem> _DutyParticipantList = new List<WFParticipantdefItem>();
        private WFEvent _Event = null;
        private IWFApplication _App;
        /// <summary>
        /// The event supplies the activity, the process instance and the application services that
        /// every handler method reads.
        /// </summary>
        public ParticipantHandler(WFEvent Event)
        {
            _ParticipantsList = new List<WFParticipants>();
            _UserList = new Dictionary<string, WFParticipant>();
            _Event = Event;
            _App = Event.Application;
        }

        /// <summary>
        /// 创建参与者集合
        /// </summary>
        /// <param name="ParticipantDefList"></param>
        /// <returns></returns>
        public IList<WFParticipants> GetParticipants(IList<WFParticipantDefinition> ParticipantDefList)
        {
            ///如果流程在转向的时候，设置了任务的尽量选择之前参与者，并且之前流程有完成的流程实例
            ///一般实现为使用之前的岗位进行下转向（常用于发文拟稿）
            if (((_Event.Activity.ActivityDefinition) as IWFTaskable).ReuseParticipant && _Event.Activity.CompleteSession > 0)
            {
                // When reuse finds at least one earlier handler, that result stands in for all
                // definitions; otherwise the definitions are resolved as usual.
                if (ReuseParticipant())
                    return _ParticipantsList;
            }
            //初始化
            foreach (WFParticipantDefinition def in ParticipantDefList)
            {
                // Each definition resolves on its own, but _ParticipantsList is not reset, so
                // groups from all definitions accumulate in one result.
                _UserList.Clear();
                _DutyParticipantList.Clear();
                _DisplaynameCollect.Clear();

                //将岗位集合项提出来
                foreach (WFParticipantdefItem item in def.Participants)
                {
                    if (item.Type == ParticipantType.Duty)
                    {
                        _DutyParticipantList.Add(item);
                    }
                }

                //遍历处理每一条集合项
                foreach (WFParticipantdefItem item in def.Participants)
                {
                    if (item.Type != ParticipantType.Duty)
                    {
                        try
                        {
                            // Handler lookup by name: an item of type Department maps to
                            // OnDepartment, matched case-insensitively among public and private
                            // instance methods. A type with no such method throws here and is only
                            // logged, so that item adds nobody.
                            MethodInfo m = this.GetType().GetMethod("On" + item.Type.ToString(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance);
                            if (m != null)
                            {
                                // Invoke wraps a handler's own exception, for example bool.Parse
                                // on a non-boolean Attribute, in a TargetInvocationException. It
                                // is logged, and the loop carries on with whatever users were
                                // gathered before the failure.
                                m.Invoke(this, new object[] { item });

                            }
                            else
                                throw new Exception("无法找到参与者处理方法:" + item.Type.ToString());
                        }
                        catch (Exception ex)
                        {
                            Logger.Write(ex);
                        }
                    }
                }
                // Duties run last so that any department item has already paired them with its
                // department and marked them with TAG. A duty left unmarked, for example because
                // its department was not found, runs through OnDuty and then narrows the users via
                // CombineList.
                foreach (WFParticipantdefItem item in _DutyParticipantList)
                {
                    if (item.Type == ParticipantType.Duty && item.Tag != TAG)
                    {
                        try
                        {
                            MethodInfo m = this.GetType().GetMethod("On" + item.Type.ToString(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.Instance);
                            if (m != null)
                            {
                                m.Invoke(this, new object[] { item });
                            }
                            else
                                throw new Exception("无法找到参与者处理方法:" + item.Type.ToString());
                        }
                        catch (Exception ex)
                        {
                            Logger.Write(ex);
                        }
                    }

                }
                //生成参与者集合
                WFParticipants participants = null;
                //是否该集合属于权限范围内的任务都共享
                if (def.Share)
                {
                    // A shared definition becomes one group that holds every resolved user.
                    participants = new WFParticipants();
                    foreach (WFParticipant item in _UserList.Values)
                    {
                        participants.AddUser(item);
                    }
                    String strDisplayName = String.Empty;
                    foreach (String name in _DisplaynameCollect)
                    {
                        strDisplayName += name + ",";
                    }
                    // Example: the names "Finance" and "Manager" build "Finance,Manager,", and
                    // Trim drops the trailing comma to give "Finance,Manager".
                    participants.DisplayName = strDisplayName.Trim(',');
                    // AddParticipants drops a group without users, so a definition that resolves
                    // nobody adds nothing even though display names were gathered.
                    AddParticipants(participants);
                }
                else
                {
                    // Without sharing, each user gets a separate group named after that user, in
                    // the dictionary's enumeration order.
                    foreach (WFParticipant item in _UserList.Values)
                    {
                        participants = new WFParticipants();
                        participants.DisplayName = item.Name;
                        participants.AddUser(item);
                        AddParticipants(participants);
                    }
                }
            }
            return _ParticipantsList;
        }

        /// <summary>
        /// 复用参与者，即使用之前的参与者
        /// </summary>
        /// <returns></returns>
        private bool ReuseParticipant()
        {
            // IDs already turned into groups, so a user with several completed tasks yields only
            // one group.
            IList<string> userIDs = new List<string>();
            ISession session = DBSessionFactory.GetGlobalFactory().CreateSession();
            try
            {
                // Loads the completed tasks that belong to the current activity instance.
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", _Event.Activity.ID).SimpleExpression(ExpressionType.Equal, "State", TaskStates.Complete), true);
                // The session is handed back right after the load. The finally block also reclaims
                // it, which covers a Load that throws.
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
                foreach (WFTask task in tasks)
                {
                    // Tasks with an empty user ID are skipped; each remaining user becomes a
                    // separate group named after the task's principal.
                    if (task.Userid != String.Empty && !userIDs.Contains(task.Userid))
                    {
                        userIDs.Add(task.Userid);
                        WFParticipant part = new WFParticipant();
                        part.Name = task.Principal;
                        part.Userid = task.Userid;
                        part.Departmentid = task.Departmentid;
                        WFParticipants parts = new WFParticipants();
                        parts.DisplayName = part.Name;
                        parts.AddUser(part);
                        AddParticipants(parts);
                    }
                }
                userIDs.Clear();
                // Returns true only when at least one group was added; a logged exception yields
                // false, so GetParticipants falls back to the definitions.
                if (_ParticipantsList.Count > 0)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
            return false;
        }

        /// <summary>
        /// Parameter is the department ID. Each duty of the same definition is looked up within
        /// that department and marked with TAG. Several duties narrow each other through
        /// CombineList: duties giving {a,b} and {b,c} leave only b. Without duties, all department
        /// members are combined. A missing department returns before any duty is marked, so those
        /// duties later run as plain duty rules.
        /// </summary>
        private void OnDepartment(WFParticipantdefItem def)
        {
            IList users = null;
            WFDepartment dept = _App.GetDepartment(def.Parameter);
            if (dept == null)
                return;
            AddDisplayname(dept.Name); ;
            if (_DutyParticipantList.Count > 0)
            {
                foreach (WFParticipantdefItem item in _DutyParticipantList)
                {
                    WFDuty duty = _App.GetDuty(item.Parameter);
                    item.Tag = TAG;
                    AddDisplayname(duty.Name);
                    // The flag is true only when both the department item's and the duty item's
                    // Attribute parse as true. Because && short-circuits, the duty's Attribute is
                    // not parsed when the department's flag is false.
                    users = _App.GetMemberInDepartmentAndDuty(dept.ID, duty.ID, bool.Parse(def.Attribute) && bool.Parse(item.Attribute));
                    // Users found here are recorded with this department's ID rather than a
                    // department looked up for each user.
                    CombineList(users, dept.ID);
                }
            }
            else
            {
                users = _App.GetMemberInDepartment(dept.ID, bool.Parse(def.Attribute));
                CombineList(users, dept.ID);
            }

        }
        /// <summary>
        /// Parameter is a comma-separated list of user IDs, each added straight into _UserList, so
        /// user items widen the set instead of narrowing it; a repeated ID overwrites the earlier
        /// entry. Users with no department are skipped, and otherwise the first department returned
        /// is recorded.
        /// </summary>
        private void OnUser(WFParticipantdefItem def)
        {
            string[] listItems = def.Parameter.Split(',');
            foreach (string userid in listItems)
            {
                WFUser user = _App.FindUser(userid);
                IList depts = _App.GetDepartmentofUser(userid);
                if (depts.Count == 0)
                    continue;
                WFParticipant part = new WFParticipant();
                part.Departmentid = (depts[0] as WFDepartment).ID;
                part.Userid = user.ID;
                part.Name = user.Name;
                _UserList[user.ID] = part;
                AddDisplayname(user.Name);
            }
        }
        private void OnDuty(WFParticipantdefItem def)
        {
            // A missing duty returns before any name or user is added.
            WFDuty duty = _App.GetDuty(def.Parameter);
            if (duty == null)
                return;
            AddDisplayname(duty.Name);
            IList users = _App.GetMemberInDuty(duty.ID, bool.Parse(def.Attribute));
            foreach (WFUser user in users)
            {
                // Users with an empty CustomAttr1 get their first department written into it, on
                // the returned user objects. CombineList is called with a null department and
                // reads CustomAttr1 as each participant's department.
                if (string.IsNullOrEmpty(user.CustomAttr1))
                {
                    IList depts = _App.GetDepartmentofUser(user.ID, false);
                    if (depts.Count != 0)
                    {
                        user.CustomAttr1 = (depts[0] as WFDepartment).ID;
                    }
                }
            }
            CombineList(users, null);
        }
        private void OnGroup(WFParticipantdefItem def)
        {
            // Same pattern as OnDuty, applied to a group's members.
            WFGroup group = _App.GetGroup(def.Parameter);
            if (group == null)
                return;
            AddDisplayname(group.Name);
            IList users = _App.GetUsersinGroup(group.ID);
            foreach (WFUser user in users)
            {
                if (string.IsNullOrEmpty(user.CustomAttr1))
                {
                    IList depts = _App.GetDepartmentofUser(user.ID, false);
                    if (depts.Count != 0)
                    {
                        user.CustomAttr1 = (depts[0] as WFDepartment).ID;
                    }
                }
            }
            CombineList(users, null);
        }
        private void OnRole(WFParticipantdefItem def)
        {
            // Same pattern as OnDuty, applied to a role's members.
            WFRole role = _App.GetRole(def.Parameter);
            if (role == null)
                return;
            AddDisplayname(role.Name);
            IList users = _App.GetUsersInRole(role.ID);
            foreach (WFUser user in users)
            {
                if (string.IsNullOrEmpty(user.CustomAttr1))
                {
                    IList depts = _App.GetDepartmentofUser(user.ID, false);
                    if (depts.Count != 0)
                    {
                        user.CustomAttr1 = (depts[0] as WFDepartment).ID;
                    }
                }
            }
            CombineList(users, null);
        }
        //这些集合不再进行分支判断，因为实现类及其分支参与都依赖它
        #region 初始化
        private void OnInitiator(WFParticipantdefItem def)
        {
            // Adds the process instance's starter, with the department recorded on the instance,
            // straight into _UserList.
            WFParticipant inituser = new WFParticipant();
            inituser.Departmentid = _Event.ProcInst.Departmentid;
            inituser.Userid = _Event.ProcInst.Userid;
            inituser.Name = _Event.ProcInst.UserName;
            AddDisplayname(inituser.Name);
            _UserList[inituser.Userid] = inituser;
        }

        private void OnVariable(WFParticipantdefItem def)
        {
            // Parameter names a value resolved from the event; null adds nobody. The value's
            // string form is split on commas and each ID is handled like OnUser, except that the
            // department lookup is called with false.
            object value = _App.ParsePropertyValue(_Event, def.Parameter);
            if (value == null)
                return;

            String valstr = value.ToString();
            String[] users = valstr.Split(',');
            foreach (string userid in users)
            {
                WFUser user = _App.FindUser(userid);
                IList depts = _App.GetDepartmentofUser(userid, false);
                if (depts.Count == 0)
                    continue;
                WFParticipant part = new WFParticipant();
                part.Departmentid = depts.Count > 0 ? (depts[0] as WFDepartment).ID : string.Empty;
                part.Userid = user.ID;
                part.Name = user.Name;
                _UserList[part.Userid] = part;
                AddDisplayname(user.Name);
            }
        }
        /// <summary>
        /// 请不要滥用部门岗位组合，因为会影响到效率
        /// 特别在分支集合的处理上，建议用头指定某个部门或某个用户
        /// </summary>
        /// <param name="def"></param>
        private void OnDepartForInitiator(WFParticipantdefItem def)
        {
            // Parameter is overwritten on the definition item itself, so after this call the item
            // keeps the initiator's department.
            def.Parameter = _Event.ProcInst.Departmentid;
            OnDepartment(def);
        }
        private void OnSuperiorDepartForInitiator(WFParticipantdefItem def)
        {
            WFDepartment dept = _App.GetDepartment(_Event.ProcInst.Departmentid);
            // The parent ID of the initiator's department is used as the department rule, and it
            // likewise overwrites the item's Parameter.
            def.Parameter = dept.PID;
            OnDepartment(def);
        }
        private void OnSubDepartForInitiator(WFParticipantdefItem def)
        {
            // Only the departments that GetSubDepartments returns are used; the initiator's own
            // department is not added, and an empty result leaves the users unchanged.
            IList depts = _App.GetSubDepartments(_Event.ProcInst.Departmentid);
            // The sub-departments together make one department rule, so the members of all of
            // them are kept.
            List<string> ids = new List<string>();
            foreach (WFDepartment item in depts)
            {
                ids.Add(item.ID);
            }
            OnDepartments(def, ids);
        }
        private void OnInitRelateUser(WFParticipantdefItem def)
        {
            // Related user of the initiator. The department recorded is the initiator's, not one
            // looked up for the related user.
            string userid = _Event.ProcInst.Userid;
            WFUser user = _App.GetRelateUser(userid, _Event.ProcInst.Departmentid);
            if (user == null)
                return;
            WFParticipant part = new WFParticipant();
            part.Departmentid = _Event.ProcInst.Departmentid;
            part.Userid = user.ID;
            part.Name = user.Name;
            _UserList[user.ID] = part;
            AddDisplayname(user.Name);
        }
        #endregion
        #region 实例

        /// <summary>
        /// Parameter is an activity definition ID. The first matching activity instance of the
        /// current process instance is taken, and the handlers of its tasks in state 2 are added
        /// straight into _UserList. An early return inside try still reaches finally, so the
        /// session is reclaimed.
        /// </summary>
        private void OnUserOfActivity(WFParticipantdefItem def)
        {
            ISession session = null;
            try
            {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).SimpleExpression(ExpressionType.Equal, "ActivityID", def.Parameter).SimpleExpression(ExpressionType.Equal, "ProcInstID", _Event.ProcInst.ID), true);
                if (acts.Count == 0)
                    return;
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", (acts[0] as IWFActivityInstance).ID).SimpleExpression(ExpressionType.Equal, "State", 2), true);
                WFParticipant part;
                foreach (WFTask item in tasks)
                {
                    part = new WFParticipant();
                    part.Departmentid = item.Departmentid;
                    part.Userid = item.Userid;
                    part.Name = item.Principal;
                    // A later task of the same user overwrites the earlier entry.
                    _UserList[part.Userid] = part;
                    AddDisplayname(item.Principal);
                }
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
        private void OnDepartOfActivity(WFParticipantdefItem def)
        {
            ISession session = null;
            try
            {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).SimpleExpression(ExpressionType.Equal, "ActivityID", def.Parameter).SimpleExpression(ExpressionType.Equal, "ProcInstID", _Event.ProcInst.ID), true);
                if (acts.Count == 0)
                    return;
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", (acts[0] as IWFActivityInstance).ID).SimpleExpression(ExpressionType.Equal, "State", 2), true);

                // A department is added once per task, so a department shared by several handlers
                // is resolved repeatedly; the union in OnDepartments is unaffected.
                List<string> ids = new List<string>();
                foreach (WFTask item in tasks)
                {
                    // The handlers' departments together make one department rule, so the
                    // members of all of them are kept.
                    ids.Add(item.Departmentid);
                }
                OnDepartments(def, ids);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
        private void OnRelateUserOfActivity(WFParticipantdefItem def)
        {
            ISession session = null;
            try
            {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).SimpleExpression(ExpressionType.Equal, "ActivityID", def.Parameter).SimpleExpression(ExpressionType.Equal, "ProcInstID", _Event.ProcInst.ID), true);
                if (acts.Count == 0)
                    return;
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", (acts[0] as IWFActivityInstance).ID).SimpleExpression(ExpressionType.Equal, "State", 2), true);

                WFUser user;
                WFParticipant part;
                foreach (WFTask item in tasks)
                {
                    user = _App.GetRelateUser(item.Userid, item.Departmentid);
                    // Unlike the other direct handlers, an ID already present is kept rather than
                    // overwritten, so an earlier rule's department for that user survives.
                    if (user != null && !_UserList.Keys.Contains(user.ID))
                    {
                        part = new WFParticipant();
                        part.Departmentid = item.Departmentid;
                        part.Userid = user.ID;
                        part.Name = user.Name;
                        _UserList[part.Userid] = part;
                        AddDisplayname(user.Name);
                    }
                }
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
        private void OnSuperDepartOfActivity(WFParticipantdefItem def)
        {
            ISession session = null;
            try
            {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).SimpleExpression(ExpressionType.Equal, "ActivityID", def.Parameter).SimpleExpression(ExpressionType.Equal, "ProcInstID", _Event.ProcInst.ID), true);
                if (acts.Count == 0)
                    return;
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", (acts[0] as IWFActivityInstance).ID).SimpleExpression(ExpressionType.Equal, "State", 2), true);
                WFDepartment dept;
                List<string> ids = new List<string>();
                foreach (WFTask item in tasks)
                {
                    dept = _App.GetDepartment(item.Departmentid);
                    // The handlers' parent departments together are used as the department rule.
                    ids.Add(dept.PID);
                }
                OnDepartments(def, ids);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }

        }
        private void OnSubDepartOfActivity(WFParticipantdefItem def)
        {
            ISession session = null;
            try
            {
                session = DBSessionFactory.GetGlobalFactory().CreateSession();
                IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).SimpleExpression(ExpressionType.Equal, "ActivityID", def.Parameter).SimpleExpression(ExpressionType.Equal, "ProcInstID", _Event.ProcInst.ID), true);
                if (acts.Count == 0)
                    return;
                IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask)).SimpleExpression(ExpressionType.Equal, "RefActivityID", (acts[0] as IWFActivityInstance).ID).SimpleExpression(ExpressionType.Equal, "State", 2), true);
                List<string> ids = new List<string>();
                foreach (WFTask item in tasks)
                {
                    // Collects the sub-departments of every handler's department; the handlers'
                    // own departments are not included.
                    WFDepartment dept = _App.GetDepartment(item.Departmentid);
                    IList depts = _App.GetSubDepartments(dept.ID);
                    foreach (WFDepartment subDept in depts)
                    {
                        ids.Add(subDept.ID);
                    }
                }
                OnDepartments(def, ids);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
        #endregion
        /// <summary>
        /// Applies the department rule to several departments as one rule: each department is
        /// resolved on its own, everyone found in any of them is kept, and that union is combined
        /// with the earlier rules' users as CombineList does. The item's Parameter is restored,
        /// so the definition keeps it for later resolutions.
        /// </summary>
        private void OnDepartments(WFParticipantdefItem def, IList<string> departmentIds)
        {
            // With no department the rule adds nobody and the users stay as they are.
            if (departmentIds.Count == 0)
                return;
            // Parameter and _UserList are saved because OnDepartment reads the department from
            // Parameter and combines its users into _UserList.
            string parameter = def.Parameter;
            IDictionary<string, WFParticipant> earlier = _UserList;
            IDictionary<string, WFParticipant> found = new Dictionary<string, WFParticipant>();
            try
            {
                foreach (string id in departmentIds)
                {
                    // A fresh dictionary for each department makes OnDepartment start from empty,
                    // so each department yields its own members before they are merged into found.
                    _UserList = new Dictionary<string, WFParticipant>();
                    def.Parameter = id;
                    OnDepartment(def);
                    foreach (KeyValuePair<string, WFParticipant> pair in _UserList)
                        found[pair.Key] = pair.Value;
                }
            }
            finally
            {
                // Restoring in finally means an exception from OnDepartment does not leave the
                // item pointing at the last department or leave the earlier users replaced.
                def.Parameter = parameter;
                _UserList = earlier;
            }
            // Example: earlier users {u1,u2} and departments yielding {u2} and {u3} give found
            // {u2,u3}. The result is {u2}, keeping u2's earlier entry.
            if (_UserList.Count == 0)
            {
                _UserList = found;
                return;
            }
            IDictionary<string, WFParticipant> users = new Dictionary<string, WFParticipant>();
            foreach (string userid in found.Keys)
            {
                if (_UserList.Keys.Contains(userid))
                    users[userid] = _UserList[userid];
            }
            _UserList = users;
        }
        private void AddParticipants(WFParticipants Participants)
        {
            if (Participants.Users.Count > 0)
                _ParticipantsList.Add(Participants);
        }
        private void AddDisplayname(string name)
        {
            // Ensures a name met in several rules appears only once in the shared display name.
            if (_DisplaynameCollect.Contains(name))
                return;
            _DisplaynameCollect.Add(name);
        }
        /// <summary>
        /// When nothing has been collected yet, the list becomes the set, and each participant gets
        /// departmentid or, when that is null, the user's CustomAttr1. Otherwise the set becomes an
        /// intersection that keeps the earlier entries: earlier {u1,u2} and list {u2,u3} give {u2}
        /// with u2's earlier department. An empty earlier set acts as no constraint, so a rule that
        /// found nobody does not block later rules.
        /// </summary>
        private void CombineList(IList list, string departmentid)
        {
            WFParticipant part = null;
            if (_UserList.Count == 0)
            {
                foreach (WFUser user in list)
                {
                    part = new WFParticipant();
                    part.Departmentid = departmentid ?? user.CustomAttr1;
                    part.Userid = user.ID;
                    part.Name = user.Name;
                    _UserList[part.Userid] = part;
                }
            }
            else
            {
                IDictionary<string, WFParticipant> users = new Dictionary<string, WFParticipant>();
                foreach (WFUser user in list)
                {
                    if (_UserList.Keys.Contains(user.ID))
                        users[user.ID] = _UserList[user.ID];
                }
                _UserList.Clear();
                _UserList = users;
                users = null;
            }
        }
    }
}
