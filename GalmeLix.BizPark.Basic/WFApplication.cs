using System;
using System.Data;
using System.Threading;
using System.Collections;

using System.Runtime.Serialization;
using System.Collections.Generic;
namespace GalmeLix.BizPark.Basic {
/// <summary>
/// The class holds no per-caller state beyond the shared factory and engine, so instances are
/// interchangeable. It derives from MarshalByRefObject, so it can be handed across AppDomain or
/// remoting boundaries by reference. It also implements ISerializable, but that path transfers no
/// data: see the serialization constructor and GetObjectData.
/// </summary>
[Serializable]
/// <summary>
/// 业务引擎类，提供供业务程序使用的服务接口
/// </summary>
public class WFApplication: MarshalByRefObject, ISerializable, IWFApplication, IWFDataBaseApp, IWFEngineApp, IWFOrganization, IWFOrganizationApp, IWFProcessApp
{
	/// <summary>
	/// This is the global session factory captured at construction, and every method creates its
	/// sessions through it. Most finally blocks return sessions through
	/// DBSessionFactory.GetGlobalFactory().ReclaimSession rather than through this field;
	/// CreateSchema and DropSchema use the field itself.
	/// </summary>
	private DBSessionFactory _factory;
    /// <summary>
    /// This is the process-wide engine. Events reach it either through SendEvent (most callers) or
    /// through ExecEvent (CompleteTaskSync only). The timer and work-item helpers at the end of the
    /// class also forward to it.
    /// </summary>
    private WFEngine _engine;

    // 无参构造，用于序列化传输调用
    public WFApplication()
    {
        // This constructor only binds the two shared singletons. Nothing else is initialized, so a
        // new instance is ready for any call straight away.
        _engine = WFEngine.Engine;
        _factory = DBSessionFactory.GetGlobalFactory();
    }

    // 序列化反序列化构造函数
    protected WFApplication(SerializationInfo info, StreamingContext context)
    {
        // The SerializationInfo is never read, and GetObjectData writes nothing into it. A
        // deserialized copy therefore carries no data from the sender and rebinds to whatever
        // global factory and engine exist on the receiving side.
        try
        {
            _factory = DBSessionFactory.GetGlobalFactory();
            _engine = WFEngine.Engine;
        }
        catch (Exception e)
        {
            // If either singleton is unavailable, the failure is only logged. The new instance
            // then keeps null fields, and the first call that needs a session or the engine will
            // fail.
            Logger.Write(e);
        }
    }

    /// <summary>
    /// This method is intentionally empty, which is what makes the serialization constructor the
    /// only source of an instance's state after transfer.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }

	#region 业务定义

	/// <summary>
	/// 创建业务定义
	/// </summary>
	/// <param name="ProcXml"></param>
	/// <param name="GraphicXml"></param>
	/// <param name="useridorloginname"></param>
	/// <param name="psw"></param>
	/// <returns></returns>
    public string CreateProcessDefinition(string ProcXml, string GraphicXml, string useridorloginname, string psw)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);
        // This is the only workflow method here that checks a password as well as resolving the
        // user. An unknown login throws before any session is created, so this failure is not
        // logged.
        if (user == null)
        {
            throw new Exception("用户不存在！");
        }
        // The stored Psw is compared through CryptActor against the plain psw argument. The stored
        // form is the one AddUser and ChangePsw write (hashed, or an empty string when ChangePsw
        // cleared it).
        if (!CryptActor.VerifyPassword(psw, user.Psw))
        {
            throw new Exception("用户名密码错误！");
        }

        // The definition and its graphic are built empty and then filled from the two XML strings.
        // preProcDef stays null unless a current definition with the same name is found.
        IWFProcessDefinition procDef = new WFProcessDefinition();
        WFGraphic graphic = new WFGraphic();
        IWFProcessDefinition preProcDef = null;

        ISession session = _factory.CreateSoonSession();
        try
        {
            // Deserialization populates the objects in place. Malformed XML throws into the outer
            // catch, which logs and rethrows, so nothing is written.
            XmlSerializeActor.DeserializeFromXml(procDef, ProcXml);
            XmlSerializeActor.DeserializeFromXml(graphic, GraphicXml);
            // The graphic takes the definition's ID as its own key. That is why GetProDefGraphic
            // and GetProcessGraphic can fetch the drawing by definition ID alone.
            graphic.ID = procDef.ID;
            procDef.Owner = user.Name;

            //前置版本处理
            if (String.IsNullOrEmpty(procDef.DisplayName))
                procDef.DisplayName = procDef.Name;
            // The query looks for a definition with the same name whose State equals 0. That
            // earlier version is retired below and supplies BaseID and PreVersion.
            Expression ex = new Expression(typeof(WFProcessDefinition));
            ex.SimpleExpression(ExpressionType.EQUAL, "name", procDef.Name);
            ex.SimpleExpression(ExpressionType.EQUAL, "State", 0);
            session.Open();
            // Relations are ignored on this load, since only scalar fields of the previous version
            // are read or changed.
            IList pdList = session.Load(typeof(WFProcessDefinition), ex, true);
            if (pdList.Count > 0)
            {
                // Only the first match is versioned against. If several rows share the name with
                // State 0, the others are left untouched.
                preProcDef = pdList[0] as WFProcessDefinition;
                procDef.BaseID = preProcDef.BaseID;
                procDef.PreVersion = preProcDef.Version;

                // Both version strings go through double.Parse under the current culture, so a
                // non-numeric version throws into the outer catch. Example: old "1" and new "1"
                // gives 1 >= 1, so the new version becomes 1 + 0.01 = 1.01. Old "1" and new "1.5"
                // keeps 1.5.
                double newVer = double.Parse(procDef.Version);
                double oldVer = double.Parse(preProcDef.Version);
                if (oldVer >= newVer)
                {
                    //创建新业务版本号+0.01
                    newVer = oldVer + 0.01;
                    procDef.Version = newVer.ToString();
                }

                // The retired state is set only on the in-memory object at this point. It reaches
                // the database in the same transaction that inserts the new version.
                preProcDef.State = DefinitionStates.Retrovert;//原记录设置为过时        
            }
            // The transaction covers retiring the old row and inserting the new definition and
            // graphic, so either all three are stored or none is. The inner catch rolls back and
            // rethrows, and the outer catch then logs and rethrows again.
            session.BeginTran();
            try
            {
                if (preProcDef != null)
                    session.Update(preProcDef);
                session.Insert(procDef);
                session.Insert(graphic);
                session.CommitTran();
            }
            catch
            {
                session.RollbackTran();
                throw;
            }
        }
        catch (Exception e)
        {
            procDef = null;
            Logger.Write(e);
            throw;
        }
        finally
        {
            // The session is returned on every path, including the early throws raised inside the
            // try.
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        if (procDef != null)
            return procDef.ID;
        else
            return string.Empty;
    }

	/// <summary>
	/// 撤销业务流程定义
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public string RevokeProcessDefinition(string name) {
		// The method returns the ID of the definition it retired, or an empty string when no
		// definition with this name has State 0.
		string id = string.Empty;
		ISession session = _factory.CreateSoonSession();
		try {
			Expression ex = new Expression(typeof(WFProcessDefinition))
				.SimpleExpression(ExpressionType.EQUAL, "name", name)
				.SimpleExpression(ExpressionType.EQUAL, "State", 0);
			session.Open();
			IList pdList = session.Load(typeof(WFProcessDefinition), ex, true);
            // Only the first matching row is retired. The Update runs without an explicit
            // transaction and only changes the State to Retrovert.
            if (pdList.Count > 0)
            {
                IWFProcessDefinition wfPd = pdList[0] as WFProcessDefinition;
                wfPd.State = DefinitionStates.Retrovert;//过时
                session.Update(wfPd);
                id = wfPd.ID;
            }
			
		}
		catch (Exception e) {
			Logger.Write(e);
			throw;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
		return id;
	}

	/// <summary>
	/// 根据已定义的过程模板创建业务实例
	/// </summary>
	/// <param name="ProcDefName"></param>
	/// <param name="Name"></param>
	/// <param name="userid"></param>
	/// <param name="departid"></param>
	/// <returns></returns>
    public string CreateProcInst(string ProcDefName, string Name, string DisplayName, string useridorloginname, string departidorname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        // The user and department are resolved before the session is created. Their ID fields are
        // read later inside the try, so an unknown user or department surfaces as an exception
        // there. That exception is logged, and the method returns an empty string.
        WFDepartment dept = GetDepartment(departidorname);

        IWFProcessInstance procInst = null;

        ISession session = _factory.CreateSoonSession();
        try
        {
            // The definition is chosen by name among rows whose State equals 0, the same filter
            // that CreateProcessDefinition and RevokeProcessDefinition use for the current
            // version.
            Expression ex = new Expression(typeof(WFProcessDefinition));
            ex.SimpleExpression(ExpressionType.EQUAL, "name", ProcDefName);
            ex.SimpleExpression(ExpressionType.EQUAL, "State", 0);
            session.Open();
            // Relations are loaded here (ignoreRelation is false) because CreateInstance receives
            // the whole definition object.
            IList pdList = session.Load(typeof(WFProcessDefinition), ex, false);
            if (pdList.Count > 0)
            {
                IWFProcessDefinition procDef = pdList[0] as WFProcessDefinition;

                // The new instance starts in the Initial and Tinit states. StartProcInst later
                // refuses any instance that is no longer Initial.
                procInst = WFProcessInstance.CreateInstance(Name, procDef);
                if (!string.IsNullOrEmpty(DisplayName))
                    procInst.DisplayName = DisplayName;
                procInst.ProcessState = ProcessStates.Initial;
                procInst.RunningState = RunningStates.Tinit;

                //初始化当前newuser
                procInst.Userid = user.ID;
                procInst.UserName = user.Name;
                //新建流程实体应该也要标记当前部门
                procInst.Departmentid = dept.ID;

                session.BeginTran();
                try
                {
                    // The attribute set is inserted before the instance in one transaction. A
                    // failure in either insert rolls both back.
                    session.Insert(procInst.Attributes);
                    session.Insert(procInst);
                    session.CommitTran();
                    // Caching happens only after the commit succeeds. StartProcInst, CancelProcess
                    // and SuspendProcess look instances up only in this cache, so an uncached
                    // instance cannot be started by ID.
                    WFCacheManager.Instance.AddProcessInstance(procInst);
                    WFCacheManager.Instance.AddAttributes(procInst.Attributes);
                }
                catch
                {
                    session.RollbackTran();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            // Unlike StartProcess, failures here are swallowed. The caller only sees an empty
            // string, and the reason is in the log.
            procInst = null;
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

        if (procInst != null)
            return procInst.ID;
        else
            return string.Empty;
    }

    /// <summary>
	/// 根据业务定义标识创建业务实例
	/// </summary>
	/// <param name="ProcDefID"></param>
	/// <param name="Name"></param>
	/// <param name="DisplayName"></param>
	/// <param name="useridorloginname"></param>
	/// <param name="departidorname"></param>
	/// <returns></returns>
    public string CreateProcInstByID(string ProcDefID, string Name, string DisplayName, string useridorloginname, string departidorname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departidorname);

        IWFProcessInstance procInst = null;

        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // This is the same flow as CreateProcInst, except the definition is loaded directly by
            // primary key with relations. The definition's State is not checked, so a retired
            // version can also be instantiated.
            Object o = session.Load(typeof(WFProcessDefinition), ProcDefID, false);
            // When the ID matches nothing, no instance is created and the method returns an empty
            // string.
            if (o != null)
            {
                IWFProcessDefinition procDef = o as WFProcessDefinition;

                procInst = WFProcessInstance.CreateInstance(Name, procDef);
                if (!string.IsNullOrEmpty(DisplayName))
                    procInst.DisplayName = DisplayName;
                procInst.ProcessState = ProcessStates.Initial;
                procInst.RunningState = RunningStates.Tinit;

                //初始化当前newuser
                procInst.Userid = user.ID;
                procInst.UserName = user.Name;
                //新建流程实体应该也要标记当前部门
                procInst.Departmentid = dept.ID;

                session.BeginTran();
                try
                {
                    session.Insert(procInst.Attributes);
                    session.Insert(procInst);
                    session.CommitTran();
                    WFCacheManager.Instance.AddProcessInstance(procInst);
                    WFCacheManager.Instance.AddAttributes(procInst.Attributes);
                }
                catch
                {
                    session.RollbackTran();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            procInst = null;
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

        if (procInst != null)
            return procInst.ID;
        else
            return string.Empty;
    }

	/// <summary>
    /// 启动业务流程
	/// </summary>
	/// <param name="ProcessID"></param>
	/// <returns></returns>
	public void StartProcInst(string ProcessID)
    {
        // Only the cache is consulted, so an instance that exists only in the database is silently
        // ignored.
        IWFProcessInstance procInst = WFCacheManager.Instance.FindProcessInstances(ProcessID);
		
        if (procInst == null)
			return;
        // Any state other than Initial (for example, an instance that was already started) returns
        // without raising an event.
        if (procInst.ProcessState != ProcessStates.Initial)
			return;

		ISession session = _factory.CreateSoonSession();
		try {
			WFEvent evt = new WFEvent();
			evt.Application = this;
            evt.ProcInst = procInst;
			evt.State = EventStates.Ready;
			evt.Type = EventTypes.START;
			// The START event is stored before it is dispatched, without an explicit Open or
			// transaction on this session.
			session.Insert(evt);

			// Dispatch goes through SendEvent, which forwards to the engine. Unlike the create
			// methods, exceptions here are rethrown after logging.
			SendEvent(evt);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

    /// <summary>
    /// 启动一个新的业务流程
    /// </summary>
    /// <param name="ProcDefName"></param>
    /// <param name="Name"></param>
    /// <param name="userid"></param>
    /// <param name="departid"></param>
    /// <returns></returns>
    public string StartProcess(string ProcDefName, string Name, string DisplayName, string useridorloginname,
        string departidorname, params DictionaryEntry[] Attributes)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        // The department is resolved up front like the user. A missing one fails inside the try,
        // but here the exception is logged and rethrown instead of being swallowed.
        WFDepartment dept = GetDepartment(departidorname);

        IWFProcessInstance procInst = null;

        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFProcessDefinition));
            ex.SimpleExpression(ExpressionType.EQUAL, "name", ProcDefName);
            ex.SimpleExpression(ExpressionType.EQUAL, "State", 0);
            session.Open();
            IList pdList = session.Load(typeof(WFProcessDefinition), ex, false);
            if (pdList.Count > 0)
            {
                IWFProcessDefinition procDef = pdList[0] as WFProcessDefinition;

                procInst = WFProcessInstance.CreateInstance(Name, procDef);
                if (!string.IsNullOrEmpty(DisplayName))
                    procInst.DisplayName = DisplayName;

                //启动参数预先写入属性
                if (Attributes != null)
                {
                    // Each entry's key is converted with ToString, so a null key throws. Omitting
                    // the params argument gives an empty array, and the loop then does nothing.
                    foreach (DictionaryEntry entry in Attributes)
                    {
                        procInst.Attributes.SetValue(entry.Key.ToString(), entry.Value);
                    }
                }

                procInst.ProcessState = ProcessStates.Initial;
                procInst.RunningState = RunningStates.Tinit;

                //初始化当前user
                procInst.Userid = user.ID;
                procInst.UserName = user.Name;
                //新建流程实体应该也要标记当前部门
                procInst.Departmentid = dept.ID;

                // The START event is prepared before the transaction, so the instance, its
                // attributes and the event record can all be committed together.
                WFEvent evt = new WFEvent();
                evt.Application = this;
                evt.ProcInst = procInst;
                evt.State = EventStates.Ready;
                evt.Type = EventTypes.START;
                session.BeginTran();
                try
                {
                    // Order inside the transaction is attributes, instance, event. The event
                    // refers to the instance, and the instance to its attributes.
                    session.Insert(procInst.Attributes);
                    session.Insert(procInst);
                    session.Insert(evt);
                    session.CommitTran();
                    //必须，否则待检完成后无法一次启动所有活动,必须先创建所有本次创建的活动，再去处理过渡类活动
                    WFCacheManager.Instance.AddProcessInstance(procInst);
                    WFCacheManager.Instance.AddAttributes(procInst.Attributes);

                    // The event is dispatched only after the commit and the cache insert, so the
                    // engine can find the instance in WFCacheManager when it handles START.
                    SendEvent(evt);
                }
                catch
                {
                    session.RollbackTran();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            procInst = null;
            Logger.Write(e);
            // A failure logs, clears the result and rethrows, so the empty-string return is
            // reached only when no definition matched the name.
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

        if (procInst != null)
            return procInst.ID;
        else
            return string.Empty;
    }

    /// <summary>
    /// 取消流程执行。
    /// </summary>
    /// <param name="ProcessID"></param>
    /// <returns></returns>
    public void CancelProcess(string ProcessID)
    {
        ISession session = null;
        try {
            // Only cached instances can be cancelled; an uncached ID returns without effect. No
            // process state is checked before the CANCEL event is raised.
            IWFProcessInstance procInst = WFCacheManager.Instance.FindProcessInstances(ProcessID);
            if (procInst == null)
                return;
            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = procInst;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.CANCEL;
			// The session is created only once a cached instance is found. On the early return,
			// the finally block reclaims a variable that is still null.
			session = _factory.CreateSoonSession();
			session.Insert(evt);

			SendEvent(evt);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

    /// <summary>
    /// 激活中止的流程。
    /// </summary>
    /// <param name="ProcessID"></param>
    public void ResumeProcess(string ProcessID)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // A cache miss falls back to the database, so resuming can reach an instance that was
            // evicted from memory or never cached.
            IWFProcessInstance procInst = WFCacheManager.Instance.FindProcessInstances(ProcessID);
            if (null == procInst)
            {
                session.Open();
                procInst = session.Load(typeof(WFProcessInstance), ProcessID, false) as WFProcessInstance;
                // Completed and terminated instances are never resumed. The method returns before
                // anything is cached or an event is created.
                if (procInst.ProcessState == ProcessStates.Complete
                    || procInst.ProcessState == ProcessStates.Terminated)
                {
                    return;
                }

                //内存中没有，则从数据库读过来并加载到内存中
                procInst = session.Load(typeof(WFProcessInstance), ProcessID, true) as WFProcessInstance;
                // The reloaded instance and its attributes are cached before the RESUME event is
                // sent, matching what StartProcess does for new instances.
                WFCacheManager.Instance.AddProcessInstance(procInst);
                WFCacheManager.Instance.AddAttributes(procInst.Attributes);
            }

            // Past this point procInst comes either from the cache or from the reload, and the
            // RESUME event is raised only when it is non-null.
            if (null != procInst)
            {
                WFEvent evt = new WFEvent();
                evt.Application = this;
                evt.ProcInst = procInst;
                evt.State = EventStates.Ready;
                evt.Type = EventTypes.RESUME;
                session.Open();
                session.Insert(evt);

                SendEvent(evt);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 挂起当前执行中的业务流程，如需继续，调用resumeProcess方法
    /// </summary>
    /// <param name="ProcessID"></param>
    public void SuspendProcess(string ProcessID)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Only cached instances are suspended; an uncached ID does nothing and throws nothing.
            // The current process state is not checked here.
            IWFProcessInstance procInst = WFCacheManager.Instance.FindProcessInstances(ProcessID);
            if (procInst != null)
            {
                WFEvent evt = new WFEvent();
                evt.Application = this;
                evt.ProcInst = procInst;
                evt.State = EventStates.Ready;
                evt.Type = EventTypes.SUSPEND;
                session.Open();
                session.Insert(evt);

                SendEvent(evt);//在此发送内存中的event会更新内存中的processinstance为挂起状态
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

    }

    /// <summary>
    /// 直接中止当前执行中的工作项。
    /// </summary>
    /// <param name="ActivityID"></param>
    public void CancelActivity(string ActivityID)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The activity instance must be cached and must carry its process instance; otherwise
            // the call is ignored.
            IWFActivityInstance actInst = WFCacheManager.Instance.FindActivityInstances(ActivityID);
            if (actInst == null || actInst.ProcInst == null)
                return;
            // Completed and Aborted activities are skipped, so GetbackTasks and Rollback can call
            // this on every activity of a process without touching finished ones.
            if (actInst.ActivityState == ActivityStates.Completed
                || actInst.ActivityState == ActivityStates.Aborted)
            {
                return;
            }

            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = actInst.ProcInst;
            evt.Activity = actInst;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.ACTIVITY_CANCEL;
            session.Open();
            session.Insert(evt);

            SendEvent(evt);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

    }

    /// <summary>
	/// 手工规则调度器
	/// </summary>
	/// <param name="ActivityID"></param>
	public void CompleteActivity(string ActivityID)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // The tasks of the activity whose RunningState equals 0 are loaded, ignoring
            // relations. Each is then finished or cancelled on behalf of its first assigner, so
            // one call settles every open task of the activity.
            IList aTasks = session.Load(typeof(WFTask),
                new Expression(typeof(WFTask))
                        .SimpleExpression(ExpressionType.EQUAL, "ActivityID", ActivityID)
                        .SimpleExpression(ExpressionType.EQUAL, "RunningState", 0)
                        , true);
            foreach (WFTask aTask in aTasks)
            {
                // SetLimit(1) with index 0 takes a single assigner row per task. A task with no
                // assigner row makes the index fail, and the whole call logs and rethrows.
                WFTaskAssigner ta = session.Load(typeof(WFTaskAssigner),
                    new Expression(typeof(WFTaskAssigner))
                    .SimpleExpression(ExpressionType.EQUAL, "TaskID", aTask.ID)
                    .SetLimit(1), true)[0] as WFTaskAssigner;//取第一个
                // An assigner missing either its user or its department is cancelled with
                // CompleteActivity true. That path raises a TASK_FINISH event for the activity
                // itself. Otherwise the task is completed as that assigner, passing IDs to
                // CompleteTask, which accepts an ID or a name.
                if (String.IsNullOrEmpty(ta.Userid) || String.IsNullOrEmpty(ta.Departmentid))
                {
                    CancelTask(aTask.ID, true);
                }
                else
                {
                    //完成他
                    CompleteTask(aTask.ID, ta.Userid, ta.Departmentid);
                }
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }

    }

    /// <summary>
    /// 开始工作，在StartActivity会自动开始其对应任务(WFTask)的工作
    /// </summary>
    /// <param name="ActivityID"></param>
    public void StartActivity(string ActivityID)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // The activity is loaded from the database with relations, not from the cache, so
            // activities that are not in memory can be restarted. GetbackTasks relies on this
            // after cancelling.
            IWFActivityInstance actInst = session.Load(typeof(WFActivityInstance), ActivityID, false) as WFActivityInstance;
            if (actInst.ProcInst == null)
                return;
            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = actInst.ProcInst;
            evt.Activity = actInst;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.ACTIVITY_START;
            session.Open();
            session.Insert(evt);

            SendEvent(evt);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// Finds the activity by its name within one process instance and raises ACTIVITY_START for the
    /// first match. Rollback uses this overload to restart a predecessor activity by definition
    /// name.
    /// </summary>
    public void StartActivity(string ProcessID, string Name)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFActivityInstance));
            ex.SimpleExpression(ExpressionType.EQUAL, "name", Name);
            ex.SimpleExpression(ExpressionType.EQUAL, "ProcInstID", ProcessID);
            session.Open();
            // No match returns silently. When several activity instances share the name, only the
            // first returned row is started.
            IList criticalActivity = session.Load(typeof(WFActivityInstance), ex, false);
            if (criticalActivity.Count == 0)
                return;
            IWFActivityInstance actInst = criticalActivity[0] as WFActivityInstance;
            if (actInst.ProcInst == null)
                return;
            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = actInst.ProcInst;
            evt.Activity = actInst;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.ACTIVITY_START;
            session.Open();
            session.Insert(evt);

            SendEvent(evt);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    #endregion

    #region 业务实例服务

    /// <summary>
    /// 完成工作项（任务）
    /// </summary>
    /// <param name="TaskID"></param>
    /// <param name="userid"></param>
    /// <param name="departmentid"></param>
    public void CompleteTask(string TaskID, string useridorloginname, string departmentidorname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departmentidorname);

        ISession session = _factory.CreateSoonSession();
        try
        {
            // An already executed task returns without a second TASK_FINISH event, so repeated
            // completion calls are harmless no-ops.
            WFTask task = session.Load(typeof(WFTask), TaskID, false) as WFTask;
            if (task.RunningState == RunningStates.Executed)
                return;
            // The process instance must be in the cache. If it is not, the task is left untouched
            // and nothing is raised.
            WFProcessInstance procInst = (WFProcessInstance)WFCacheManager.Instance.FindProcessInstances(task.ProcInstID);
            if (procInst == null)
                return;
            WFActivityInstance actInst = session.Load(typeof(WFActivityInstance), task.ActivityID, false) as WFActivityInstance;
            // The state track travels with the event, and the engine uses it to know which step of
            // the activity this task belongs to.
            WFStateTrack track = task.StateTrack;

            //完成任务记录，记录当前执行者
            task.Principal = user.Name;
            // The executing user and department are written onto the task. The engine then
            // receives the task object already filled with who did the work.
            task.Userid = user.ID;
            task.Departmentid = dept.ID;
            task.DepartmentName = dept.Name;
            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = procInst;
            evt.Activity = actInst;
            evt.StateTrack = track;
            evt.Task = task;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.TASK_FINISH;
            // The event is inserted and the task updated before dispatch, so both are stored even
            // if the engine later fails while handling the event.
            session.Open();
            session.Insert(evt);
            session.Update(task);
            SendEvent(evt);
        }
        catch (Exception ex)
        {
            Logger.Write(ex);
            throw ex;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 同步完成任务，若遇到普通活动，里面仍采用异步处理
    /// </summary>
    /// <param name="TaskID"></param>
    /// <param name="userid"></param>
    /// <param name="departmentid"></param>
    public void CompleteTaskSync(string TaskID, string useridorloginname, string departmentidorname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departmentidorname);

        ISession session = _factory.CreateSoonSession();
        try
        {
            WFTask task = session.Load(typeof(WFTask), TaskID, false) as WFTask;
            if (task.RunningState == RunningStates.Executed)
                return;
            WFProcessInstance procInst = (WFProcessInstance)WFCacheManager.Instance.FindProcessInstances(task.ProcInstID);
            if (procInst == null)
                return;
            WFActivityInstance actInst = session.Load(typeof(WFActivityInstance), task.ActivityID, false) as WFActivityInstance;
            WFStateTrack track = task.StateTrack;

            //完成任务记录，记录当前执行者
            task.Principal = user.Name;
            task.Userid = user.ID;
            task.Departmentid = dept.ID;
            task.DepartmentName = dept.Name;
            WFEvent evt = new WFEvent();
            evt.Application = this;
            evt.ProcInst = procInst;
            evt.Activity = actInst;
            evt.StateTrack = track;
            evt.Task = task;
            evt.State = EventStates.Ready;
            evt.Type = EventTypes.TASK_FINISH;
            session.Open();
            session.Insert(evt);
            session.Update(task);

            // This is identical to CompleteTask except that the event runs through
            // _engine.ExecEvent in the calling thread, instead of being handed over through
            // SendEvent.
            _engine.ExecEvent(evt);
        }
        catch (Exception ex)
        {
            Logger.Write(ex);
            throw ex;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 获取ProcessID的业务。
    /// </summary>
    /// <param name="ProcessID"></param>
    /// <returns></returns>
    public IWFProcessInstance GetProcessInst(string ProcessID)
    {
        IWFProcessInstance procInst = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // Reads straight from the database with relations, bypassing WFCacheManager. The
            // returned object is therefore separate from any cached instance that the engine
            // updates.
            procInst = session.Load(typeof(WFProcessInstance), ProcessID, false) as WFProcessInstance;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return procInst;
    }

    /// <summary>
    /// The ignoreRelation flag is passed through unchanged. GetbackTasks and Rollback pass true
    /// because they only need each item's ID and definition.
    /// </summary>
    public IList GetAllActivityInst(string ProcessID, bool ignoreRelation)
    {
        ISession session = _factory.CreateSoonSession();
        IList act = null;
        try
        {
            session.Open();
            Expression ex = new Expression(typeof(WFActivityInstance));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "ProcInstID", ProcessID);
            act = session.Load(typeof(WFActivityInstance), ex, ignoreRelation);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return act;
    }

    public IDictionary GetActivityStates(string ProcessID)
    {
        ISession session = _factory.CreateSoonSession();
        IDictionary ht = new Hashtable();
        try
        {
            session.Open();
            // The process is loaded only to read its RunningState, which decides how activities
            // that are still open are labelled.
            IWFProcessInstance proc = session.Load(typeof(WFProcessInstance), ProcessID, true) as WFProcessInstance;

            IList acts = session.Load(typeof(WFActivityInstance), new Expression(typeof(WFActivityInstance)).
                SimpleExpression(ExpressionType.EQUAL, "ProcInstID", ProcessID), true);

            // The session is handed back as soon as both loads finish, before the loop. The
            // finally block reclaims through the same variable again.
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);

            for (int i = 0; i < acts.Count; i++)
            {
                WFActivityInstance item = acts[i] as WFActivityInstance;
                // Session and CompleteSession are compared per activity. For example, 3 and 2
                // means the activity is still open: it is labelled "new" (新建) while the process is
                // Tinit and "running" (执行中) otherwise. Equal values above 0, such as 2 and 2, mean
                // it finished: "completed" (完成) or "aborted" (中止). When Session is 0, the activity
                // is left out.
                if (item.Session > item.CompleteSession)
                {
                    ht[item.Name] = (proc.RunningState == RunningStates.Tinit ? "新建" : "执行中");
                }
                else if (item.Session > 0 && item.Session == item.CompleteSession)
                {
                    ht[item.Name] = (item.ActivityState == ActivityStates.Completed ? "完成" : "中止");
                }
                else
                    continue;
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return ht;
    }

    public WFGraphic GetProcessGraphic(string ProcessID)
    {
        WFGraphic graphic = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The graphic is keyed by definition ID, so the instance is loaded first to reach its
            // ProcessDefinition.
            IWFProcessInstance proc = session.Load(typeof(WFProcessInstance), ProcessID, false) as WFProcessInstance;

            // An instance whose definition has no stored graphic yields whatever the session
            // returns for a missing key.
            graphic = session.Load(typeof(WFGraphic), proc.ProcessDefinition.ID, false) as WFGraphic;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return graphic;
    }

    public WFGraphic GetProDefGraphic(string DefID)
    {
        WFGraphic graphic = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            graphic = session.Load(typeof(WFGraphic), DefID, false) as WFGraphic;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return graphic;
    }

    /// <summary>
    /// 重新将task分配给其他用户完成
    /// </summary>
    /// <param name="TaskID"></param>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname"></param>
    public void ReassignTask(string TaskID, string departmentidorname, string useridorloginname)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The target user must exist; otherwise the method throws before the task is touched
            // and rolls back the empty transaction.
            WFUser user = FindUser(useridorloginname);
            if (user == null)
                throw new Exception("工作流用户登录失败:" + useridorloginname + "用户不存在！");
            WFDepartment dept = GetDepartment(departmentidorname);
            session.BeginTran();
            WFTask task = session.Load(typeof(WFTask), TaskID, false) as WFTask;
            // An executed task is left as is, and the method returns without reassigning.
            if (task.RunningState == RunningStates.Executed)
                return;
            // The task is marked COMMISSION, and Participant is rewritten as
            // "<user>，由<department>转办". For example, user Zhang in department Sales gives
            // "Zhang，由Sales转办".
            task.TaskStates = TaskStates.COMMISSION;
            task.Participant = string.Format("{0}，由{1}转办", user.Name, dept.Name);//参与者需要通知
            session.Update(task);
            // All existing assigners of the task are deleted and exactly one new assigner is
            // inserted. After the commit, only the new user sees the task through GetTasks.
            session.Delete(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                .SimpleExpression(ExpressionType.EQUAL, "TaskID", TaskID));
            WFTaskAssigner ta = new WFTaskAssigner();
            ta.Task = task;
            ta.Userid = user.ID;
            ta.Departmentid = dept.ID;
            ta.UserName = user.Name;
            session.Insert(ta);
            session.CommitTran();
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 创建子任务
    /// </summary>
    /// <param name="TaskID">父任务任务标识</param>
    /// <param name="departmentidorname">部门标识或名字</param>
    /// <param name="useridorloginname">用户标识或登陆名或名字</param>
    public void CreateSubTask(string TaskID, string departmentidorname, string useridorloginname, string Task)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            WFUser user = FindUser(useridorloginname);
            if (user == null)
                throw new Exception("工作流用户登录失败:" + useridorloginname + "用户不存在！");
            WFDepartment dept = GetDepartment(departmentidorname);
            WFTask subTask = null;

            session.BeginTran();
            //父任务编辑
            WFTask task = session.Load(typeof(WFTask), TaskID, false) as WFTask;
            if (task.RunningState == RunningStates.Executed)
                return;

            // An empty or null Task text defaults to the parent's text.
            if (string.IsNullOrEmpty(Task))
                Task = task.Task;
            //子任务和父任务一样
            subTask = WFTask.CreateInstance(task.StateTrack);
            // The subtask shares the parent's state track and priority, and SuperTaskID links it
            // back to the parent. The parent row itself is only read, never updated.
            subTask.Task = Task;
            subTask.Priority = task.Priority;
            subTask.SuperTaskID = TaskID;
            subTask.Participant = string.Format("{0}，由{1}转办", user.Name, dept.Name);//参与者需要通知

            session.Insert(subTask);

            WFTaskAssigner ta = new WFTaskAssigner();
            ta.Task = subTask;
            ta.Userid = user.ID;
            ta.Departmentid = dept.ID;
            ta.UserName = user.Name;
            // The single assigner for the subtask is inserted in the same transaction as the
            // subtask, so a subtask never exists without its assignee.
            session.Insert(ta);
            session.CommitTran();
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
			throw;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 获取用户已完成任务(不分部门)
    /// </summary>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList GetCompleteTasks(string departmentidorname, string useridorloginname)
    {
        // Passing a null token removes the Token condition, so every completed task of the user in
        // that department is returned.
        return GetCompleteTasks(departmentidorname, useridorloginname, null);
    }

    /// <summary>
    /// 获取用户已完成任务
    /// </summary>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList GetCompleteTasks(string departmentidorname, string useridorloginname, string token)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departmentidorname);

        IList tasks = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The conditions are COMPLETED state, the token when one is given, the user ID and the
            // department ID. Relations are ignored when loading.
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            if (!String.IsNullOrEmpty(token))
                ex.SimpleExpression(ExpressionType.EQUAL, "Token", token);
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "Departmentid", dept.ID);
            ex.SetOrder(new string[] { "CompleteDate" }, false);//完成时间排序

            session.Open();
            tasks = session.Load(typeof(WFTask), ex, true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 获取用户已完成任务
    /// </summary>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList GetCompleteTasks(string useridorloginname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);
        IList tasks = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // This is the same as the department overload minus the department and token
            // conditions, so it spans every department the user worked in.
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SetOrder(new string[] { "CompleteDate" }, false);//完成时间排序

            session.Open();
            tasks = session.Load(typeof(WFTask), ex, true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 获取用户单位未完成任务
    /// </summary>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname">获取任务，当其值为null时，获取到的是该单位所有满足条件的信息</param>
    /// <returns>IWFTask IList</returns>
    public IList GetTasks(string departmentidorname, string useridorloginname)
    {
        return GetTasks(departmentidorname, useridorloginname, null);
    }

    /// <summary>
    /// 获取用户单位未完成任务
    /// </summary>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname">获取任务，当其值为null时，获取到的是该单位所有满足条件的信息</param>
    /// <returns>IWFTask IList</returns>
    public IList GetTasks(string departmentidorname, string useridorloginname, string token)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departmentidorname);

        IList tasks = new ArrayList();
        IList taskAssigners = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The search starts from assigner rows rather than tasks. A task shows up for everyone
            // who holds an open assigner row for it, which LockTask and UnlockTask switch.
            Expression ex = new Expression(typeof(WFTaskAssigner));
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "Departmentid", dept.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "RunningState", 0);

            // Relations are loaded so that each assigner's Task object is available for the state
            // and token checks below.
            taskAssigners = session.Load(typeof(WFTaskAssigner), ex, false);

            foreach (WFTaskAssigner ta in taskAssigners)
            {
                // Both the assigner row and the task must be open. The assigner row is filtered by
                // RunningState equal to 0 in the query, and the task's RunningState must be Tinit
                // here.
                if (ta.Task.RunningState == RunningStates.Tinit)
                {
                    if (string.IsNullOrEmpty(token))
                    {
                        //添加任务信息
                        tasks.Add(ta.Task);
                    }
                    else if (ta.Task.Token == token)
                    {
                        //按token值添加任务信息
                        tasks.Add(ta.Task);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed. The caller gets whatever was collected before the
            // failure, which may be an empty list.
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 获取某个人的所有公司未完成任务
    /// </summary>
    /// <param name="useridorloginname">获取任务，当其值为null时，获取到的是该单位所有满足条件的信息</param>
    /// <returns>IWFTask IList</returns>
    public IList GetTasks(string useridorloginname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        IList tasks = new ArrayList();
        IList taskAssigners = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // These assigner filters leave out the department condition, so the user's open tasks
            // from every department are returned.
            taskAssigners = session.Load(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                .SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID)
                .SimpleExpression(ExpressionType.EQUAL, "RunningState", 0), false);

            foreach (WFTaskAssigner ta in taskAssigners)
            {
                if (ta.Task.RunningState == RunningStates.Tinit)
                {
                    tasks.Add(ta.Task);
                }
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 获取被授权人处理的任务列表，返回任务IList
    /// </summary>
    /// <param name="useridorloginname">被授权人</param>
    /// <returns>IWFTask IList</returns>
    public IList GetProxyTasks(string useridorloginname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        IList tasks = new ArrayList();
        IList taskAssigners = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // A proxy counts when it names this user as ToUser, its State equals 0, and its
            // FromDate is earlier than DateTime.Now (local time). ToDate is not part of the
            // filter.
            Expression ex = new Expression(typeof(WFProxy))
                .SimpleExpression(ExpressionType.EQUAL, "ToUser", user.ID)
                .SimpleExpression(ExpressionType.EQUAL, "State", 0)
                .SimpleExpression(ExpressionType.LESS_THAN, "FromDate", DateTime.Now);
            IList proxys = session.Load(typeof(WFProxy), ex, true);
            IList<string> proxyList = null;
            foreach (WFProxy proxy in proxys)
            {
                // LoadProxyProc opens its own session. It returns the process definition names
                // this proxy covers, as stored by AddProxyProc.
                proxyList = LoadProxyProc(proxy.ID);
                ex = new Expression(typeof(WFTaskAssigner))
                    .SimpleExpression(ExpressionType.EQUAL, "Userid", proxy.FromUser)
                    .SimpleExpression(ExpressionType.EQUAL, "RunningState", 0);
                taskAssigners = session.Load(typeof(WFTaskAssigner), ex, false);
                foreach (WFTaskAssigner ta in taskAssigners)
                {
                    // The delegator's open tasks are included only if their ProcDefName is one of
                    // the names listed for this proxy. A proxy with no listed processes therefore
                    // contributes no tasks.
                    if (ta.Task.RunningState == RunningStates.Tinit
                        && proxyList.Contains(ta.Task.ProcDefName))
                    {
                        // The Participant change stays on the returned objects only; nothing is
                        // written back, so the stored task keeps its own value.
                        ta.Task.Participant = proxy.FromUserName;//参与人显示作恢复用，此时改参与人方便客户端调用任务
                        tasks.Add(ta.Task);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 通过Activity获取工作
    /// </summary>
    /// <param name="activityid"></param>
    /// <returns>IWFTask IList</returns>
    public IList GetTasksbyActivity(string activityid)
    {
        IList Tasks = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            Tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask))
                .SimpleExpression(ExpressionType.EQUAL, "ActivityID", activityid), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return Tasks;
    }

    /// <summary>
    /// 获取某个业务的所有工作
    /// </summary>
    /// <param name="processid"></param>
    /// <returns>IWFTask IList</returns>
    public IList GetTasksbyProcess(string processid)
    {
        IList tasks = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask))
                .SimpleExpression(ExpressionType.EQUAL, "ProcInstID", processid), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 锁定任务。若成功锁定，则该任务的所在人和以当前身份的其他人都有权完成任务。
    /// 锁定任务主要用于工作互换使用。
    /// </summary>
    /// <param name="taskID">将被锁定的任务标识</param>
    /// <returns></returns>
    public bool LockTask(string taskID, string useridorloginname)
    {
        bool result = false;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // A task that has already executed cannot be locked, and the method returns false
            // without touching assigners.
            WFTask task = session.Load(typeof(WFTask), taskID, true) as WFTask;
            if (task.RunningState == RunningStates.Executed)
            {
                return false;
            }
            WFUser user = FindUser(useridorloginname);
            string userid = user.ID;
            // The first check is whether the caller holds an assigner row for the task directly.
            // If that row exists and is executed, the lock is refused.
            IList ts = session.Load(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                .SimpleExpression(ExpressionType.EQUAL, "TaskID", taskID)
                .SimpleExpression(ExpressionType.EQUAL, "Userid", userid), true);
            bool isParrtUser = false;
            if (ts.Count > 0)
            {
                WFTaskAssigner taskAssigner = ts[0] as WFTaskAssigner;
                if (taskAssigner.RunningState == RunningStates.Executed)
                {
                    return false;
                }
                isParrtUser = true;//当前用户是正式的参与者
            }

            //加载所有参与者，与下面查询要配套，这样比先判断是否是参与者再加载参与者效率高
            ts = session.Load(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                .SimpleExpression(ExpressionType.EQUAL, "TaskID", taskID)
                .SimpleExpression(ExpressionType.EQUAL, "RunningState", 0), true);
            // All assigner rows with RunningState 0 are loaded once. They serve both the proxy
            // check and the state switch below, and when there are none the lock fails.
            if (ts.Count == 0)
            {
                return false;//空任务参与人
            }

            // If the caller is not an assigner, an active proxy from any current assigner lets
            // them lock on that person's behalf, and userid becomes the delegator's ID. The break
            // leaves only the inner loop, so when several proxies match, the last one sets userid.
            if (!isParrtUser)
            {
                Expression ex = new Expression(typeof(WFProxy))
                    .SimpleExpression(ExpressionType.EQUAL, "ToUser", userid)
                    .SimpleExpression(ExpressionType.EQUAL, "State", 0)
                    .SimpleExpression(ExpressionType.LESS_THAN, "FromDate", DateTime.Now);
                IList proxys = session.Load(typeof(WFProxy), ex, true);
                foreach (WFProxy proxy in proxys)
                {
                    foreach (WFTaskAssigner taskAssigner in ts)
                    {
                        if (taskAssigner.Userid == proxy.FromUser)
                        {
                            userid = taskAssigner.Userid;
                            isParrtUser = true;
                            break;
                        }
                    }
                }
            }

            // A caller who is neither an assigner nor a proxy for one cannot lock.
            if (!isParrtUser)
                return false;

            //改变T_WF_TASKASSIGNER.RUNNINGSTATE
            session.Close();//关闭加载任务的session
            session.BeginTran();
            // Example: assigners A and C are open, and B holds a proxy from A. The lock leaves A's
            // row at Tinit and sets C's row to Executed, so only A's side can work the task until
            // UnlockTask.
            foreach (WFTaskAssigner taskAssigner in ts)
            {
                if (taskAssigner.Userid == userid)//被锁定的活动
                    taskAssigner.RunningState = RunningStates.Tinit;
                else
                    taskAssigner.RunningState = RunningStates.Executed;

                session.Update(taskAssigner);
            }
            session.CommitTran();
            // True is returned only after the commit. Any exception is rolled back, logged and
            // reported as false.
            result = true;
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return result;
    }

    /// <summary>
    /// 解锁任务。被锁定的任务存在多个参与者，解锁后只允许当前的工作人员来处理。
    /// 解锁任务主要用于工作互换使用。
    /// </summary>
    /// <param name="taskID">将被解锁的任务标识</param>
    /// <returns></returns>
    public bool UnlockTask(string taskID)
    {
        bool result = false;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The transaction starts before the task is read. The task is loaded ignoring
            // relations, and only its existence matters.
            session.BeginTran();
            WFTask task = session.Load(typeof(WFTask), taskID, true) as WFTask;
            if (null != task)
            {
                // Every assigner row of the task whose RunningState column equals 1 is reset to
                // Tinit, which reopens the rows LockTask closed.
                IList ts = session.Load(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                    .SimpleExpression(ExpressionType.EQUAL, "TaskID", taskID)
                    .SimpleExpression(ExpressionType.EQUAL, "RunningState", 1), true);
                if (ts.Count > 0)
                {
                    foreach (WFTaskAssigner taskAssigner in ts)
                    {
                        taskAssigner.RunningState = RunningStates.Tinit;
                        session.Update(taskAssigner);
                    }
                    session.CommitTran();
                }
                // The result is true whenever the task exists, even if no rows needed resetting.
                // In that case nothing is committed here.
                result = true;
            }
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return result;
    }

    /// <summary>
    /// 取消任务
    /// </summary>
    /// <param name="TaskID"></param>
    public void CancelTask(string TaskID, bool CompleteActivity)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.BeginTran();
            // Relations are loaded only when CompleteActivity is true, which is the only branch
            // that reads task.StateTrack.
            WFTask task = session.Load(typeof(WFTask), TaskID, !CompleteActivity) as WFTask;//待检任务特殊处理
            // Only a task still at Tinit is marked CANCEL and executed, with its assigners
            // deleted. A task that already executed is left as is, but the activity event below
            // can still be raised.
            if (task.RunningState == RunningStates.Tinit)
            {
                task.TaskStates = TaskStates.CANCEL;
                task.RunningState = RunningStates.Executed;
                task.CompleteDate = DateTime.Now;
                session.Update(task);
                session.Delete(typeof(WFTaskAssigner), new Expression(typeof(WFTaskAssigner))
                    .SimpleExpression(ExpressionType.EQUAL, "TaskID", TaskID));
            }

            WFEvent evt = null;
            // With the flag set, a TASK_FINISH event with no Task is stored for the task's
            // activity. The engine re-evaluates that activity even though no user finished the
            // task; CompleteActivity uses this for tasks without a usable assigner.
            if (CompleteActivity)
            {
                WFStateTrack track = task.StateTrack;
                IWFActivityInstance actInst = session.Load(typeof(WFActivityInstance), track.ActivityID, false) as WFActivityInstance;
                if (actInst.ProcInst == null)
                    return;
                evt = new WFEvent();
                evt.Application = this;
                evt.ProcInst = actInst.ProcInst;
                evt.Activity = actInst;
                evt.StateTrack = track;
                evt.Task = null;
                evt.State = EventStates.Ready;
                evt.Type = EventTypes.TASK_FINISH;
                session.Insert(evt);    //开始处理该活动
            }
            // The event is dispatched only after the commit, so the engine never sees an event
            // whose task cancellation was rolled back.
            session.CommitTran();
            if (null != evt)
                SendEvent(evt);
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    #endregion

    #region 工作流管理功能，多数是对在执行和完成的业务的管理

    public void GetbackTasks(string Procid, string Activityid)
    {
        IWFActivityInstance item = null;
        try
        {
            // Relations are ignored because only IDs are needed. CancelActivity itself skips
            // activities that are finished, uncached or detached from a process.
            IList actList = GetAllActivityInst(Procid, true);
            for (int i = 0; i < actList.Count; i++)
            {
                item = actList[i] as WFActivityInstance;
                //退回每一个活动
                CancelActivity(item.ID);
            }
            //开始退回活动
            StartActivity(Activityid);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
    }

    /// <summary>
    /// Every task of the activity whose RunningState equals 0 is marked REMIND. When Priority is
    /// true, each is also raised to HIGH, all in one transaction. An activity with no such tasks
    /// returns without opening a transaction.
    /// </summary>
    public void RemindTask(string ActivityID, bool Priority)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            IList tasks = session.Load(typeof(WFTask), new Expression(typeof(WFTask))
                        .SimpleExpression(ExpressionType.EQUAL, "ActivityID", ActivityID)
                    .SimpleExpression(ExpressionType.EQUAL, "RunningState", 0), true);
            if (tasks.Count == 0)
                return;
            WFTask task = null;
            session.BeginTran();
            for (int i = 0; i < tasks.Count; i++)
            {
                task = tasks[i] as WFTask;
                task.TaskStates = TaskStates.REMIND;
                if (Priority)
                {
                    task.Priority = Priorities.HIGH;
                }
                session.Update(task);
            }
            session.CommitTran();
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void Rollback(string Procid, string Activityid)
    {
        IWFActivityInstance item = null;
        IWFActivityInstance CurrentActivity = null;
        try
        {
            // Every activity of the process is cancelled first, while the loop also looks for the
            // one whose ID matches Activityid, the point to roll back from.
            IList actlist = GetAllActivityInst(Procid, true);
            for (int i = 0; i < actlist.Count; i++)
            {
                item = actlist[i] as WFActivityInstance;
                //退回每一个活动
                CancelActivity(item.ID);

                if (item.ID == Activityid)
                {
                    CurrentActivity = item;
                }
            }
            // When Activityid is not among the process's activities, everything is cancelled but
            // nothing is restarted.
            if (CurrentActivity != null)
            {
                //寻找该活动所属的业务定义找到该活动的可达活动
                bool isbreak = true;
                // The walk goes backwards from that activity's definition through
                // PrecurseActivities. Predecessors that are not IWFTaskable are passed through,
                // and the walk stops at the first taskable one.
                IWFActivityDefinition cur = CurrentActivity.ActivityDefinition;
                while (isbreak && cur is IWFPrecurseable)
                {
                    IWFActivityDefinition[] precurseActs = (cur as IWFPrecurseable).PrecurseActivities;
                    // Example chain: A (taskable), then R (not taskable), then B (current). From B
                    // the predecessors are [R], so cur becomes R. From R the predecessors are [A],
                    // so StartActivity is called with the name "A" and the walk ends. Every
                    // taskable predecessor found in the same step is started.
                    foreach (WFActivityDefinition precurseAct in precurseActs)
                    {
                        if (precurseAct is IWFTaskable)
                        {
                            isbreak = false;
                            //开始自动处理
                            StartActivity(Procid, precurseAct.Name);
                        }
                        else
                        {
                            cur = precurseAct;
                        }
                    }
                    // If cur is still the starting definition after a pass, no predecessor moved
                    // the walk, so it stops. It also stops when cur is not IWFPrecurseable.
                    if (cur.Name == CurrentActivity.ActivityDefinition.Name)
                    {
                        isbreak = false;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
    }

    /// <summary>
    /// 取得所有业务定义
    /// </summary>
    /// <returns></returns>
    public IList LoadAllProcessDef()
    {
        IList allProcessDef = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // This returns definitions in every State, including retired versions, ignoring
            // relations. Failures are logged and give an empty list.
            allProcessDef = session.Load(typeof(WFProcessDefinition), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return allProcessDef;
    }

    /// <summary>
    /// 取得某个状态的业务
    /// </summary>
    /// <param name="states"></param>
    /// <returns></returns>
    public IList LoadProcess(ProcessStates states)
    {
        IList allProcess = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Instances are filtered by ProcessState only. Reads come from the database, so the
            // list can differ from cached instances the engine is updating.
            allProcess = session.Load(typeof(WFProcessInstance), new Expression(typeof(WFProcessInstance))
                        .SimpleExpression(ExpressionType.EQUAL, "ProcessState", states), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return allProcess;
    }

    /// <summary>
    /// 取得某个状态的任务(包括：普通、移交、暂存、强制)
    /// </summary>
    /// <param name="states"></param>
    /// <returns></returns>
    public IList LoadTask(TaskStates states)
    {
        IList allTask = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Tasks are filtered by TaskStates alone, across all users and processes. Failures are
            // logged and give an empty list.
            allTask = session.Load(typeof(WFTask), new Expression(typeof(WFTask))
                        .SimpleExpression(ExpressionType.EQUAL, "TaskStates", states), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return allTask;
    }

    public IList LoadTaskPlan()
    {
        IList taskPlan = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Returns every stored task plan, ignoring relations. Errors are swallowed into an
            // empty list.
            taskPlan = session.Load(typeof(WFTaskPlan), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return taskPlan;
    }

    public string AddTaskPlan(WFTaskPlan plan)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The plan's ID is returned as it stands after Insert. Errors are logged and rethrown.
            session.Insert(plan);
            return plan.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);

        }
    }

    public void RemoveTaskPlan(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Deletes by ID; an unknown ID simply deletes nothing.
            session.Delete(typeof(WFTaskPlan), new Expression(typeof(WFTaskPlan))
                .SimpleExpression(ExpressionType.EQUAL, "ID", id));
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }
    #endregion

    #region 个人工作管理

    /// <summary>
    /// 取出参与过的业务
    /// </summary>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList LoadParticProcess(string useridorloginname)
    {
        IList list = new ArrayList();
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);
        // An unknown user gives an empty list here instead of an exception.
        if (user == null)
        {
            return list;
        }
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            IList tasks = session.Load(typeof(WFTask), ex, true);
            IList<string> pids = new List<string>();
            // Process IDs are collected from the user's completed tasks without duplicates, in the
            // order the tasks came back. Each distinct instance is then loaded once.
            foreach (WFTask task in tasks)
            {
                if (!pids.Contains(task.ProcInstID))
                {
                    pids.Add(task.ProcInstID);
                }
            }
            foreach (string procid in pids)
            {
                list.Add(session.Load(typeof(WFProcessInstance), procid, true));
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return list;
    }

    public IList LoadParticProcess(string useridorloginname, int start, int count)
    {
        IList list = new ArrayList();
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);
        if (user == null)
        {
            return list;
        }
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            IList tasks = session.Load(typeof(WFTask), ex, true);
            IList<string> pids = new List<string>();
            foreach (WFTask task in tasks)
            {
                if (!pids.Contains(task.ProcInstID))
                {
                    pids.Add(task.ProcInstID);
                }
            }

            // Paging is applied to the distinct process IDs. Example: 4 IDs with start 2 and count
            // 3 loads the instances at indices 2 and 3, and the count of 3 is cut short by the
            // list end.
            for (int i = start; i < pids.Count && count > 0; count--, i++)
            {
                list.Add(session.Load(typeof(WFProcessInstance), pids[i], true));
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return list;
    }

    /// <summary>
    /// 取得某个状态的任务(包括：普通、移交、暂存、强制)
    /// </summary>
    /// <param name="states"></param>
    /// <returns></returns>
    public IList LoadTask(TaskStates states, int start, int count)
    {
        IList allTask = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The query is capped at start + count rows, and the first start rows are then skipped
            // in memory. Example: start 10 and count 5 loads at most 15 rows and returns rows 10
            // to 14; if only 12 exist, it returns rows 10 and 11.
            IList all = session.Load(typeof(WFTask), new Expression(typeof(WFTask))
                        .SimpleExpression(ExpressionType.EQUAL, "TaskStates", states).SetLimit(start + count), true);
            for (int i = start; i < all.Count && count > 0; count--, i++)
            {
                allTask.Add(all[i]);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return allTask;
    }

    /// <summary>
    /// 取得某个状态的业务
    /// </summary>
    /// <param name="states"></param>
    /// <returns></returns>
    public IList LoadProcess(ProcessStates states, int start, int count)
    {
        IList allProcess = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Same paging as the task overload. For example, start 0 and count 20 returns up to
            // the first 20 instances in the given state.
            IList all = session.Load(typeof(WFProcessInstance), new Expression(typeof(WFProcessInstance))
                        .SimpleExpression(ExpressionType.EQUAL, "ProcessState", states).SetLimit(start + count), true);
            for (int i = start; i < all.Count && count > 0; count--, i++)
            {
                allProcess.Add(all[i]);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return allProcess;
    }

    /// <summary>
    /// 获取用户已完成任务
    /// </summary>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList GetCompleteTasks(string useridorloginname, int start, int count)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        IList tasks = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            // The limit is set together with the CompleteDate ordering, so the skipped first start
            // rows come from the same ordered result the page is cut from.
            ex.SetLimit(start + count);
            ex.SetOrder(new string[] { "CompleteDate" }, false);//完成时间排序

            session.Open();
            IList all = session.Load(typeof(WFTask), ex, true);
            for (int i = start; i < all.Count && count > 0; count--, i++)
            {
                tasks.Add(all[i]);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 获取用户已完成任务
    /// </summary>
    /// <param name="departmentidorname"></param>
    /// <param name="useridorloginname"></param>
    /// <returns></returns>
    public IList GetCompleteTasks(string departmentidorname, string useridorloginname, string token, int start, int count)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);

        WFDepartment dept = GetDepartment(departmentidorname);

        IList tasks = new ArrayList();
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression ex = new Expression(typeof(WFTask));
            ex.SimpleExpression(ExpressionType.EQUAL, "TaskStates", TaskStates.COMPLETED);
            if (!String.IsNullOrEmpty(token))
                ex.SimpleExpression(ExpressionType.EQUAL, "Token", token);
            ex.SimpleExpression(ExpressionType.EQUAL, "Userid", user.ID);
            ex.SimpleExpression(ExpressionType.EQUAL, "Departmentid", dept.ID);
            // This adds the token and department conditions of the non-paged overload, with the
            // same start + count limit and skip-in-memory paging.
            ex.SetLimit(start + count);
            ex.SetOrder(new string[] { "CompleteDate" }, false);//完成时间排序

            session.Open();
            IList all = session.Load(typeof(WFTask), ex, true);
            for (int i = start; i < all.Count && count > 0; count--, i++)
            {
                tasks.Add(all[i]);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return tasks;
    }

    /// <summary>
    /// 载入指定的任务
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    public WFTask GetTask(string taskid)
    {
        WFTask task = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // This is a database read without relations. Errors are logged and give null, the same
            // as an unknown ID.
            task = session.Load(typeof(WFTask), taskid, false) as WFTask;
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return task;
    }

    /// <summary>
    /// 获取业务定义
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IWFProcessDefinition GetProcessDefinition(string id)
    {
        IWFProcessDefinition procDef = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Loads any definition by ID regardless of its State. Errors are swallowed into null.
            procDef = session.Load(typeof(WFProcessDefinition), id, false) as WFProcessDefinition;
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return procDef;
    }

    /// <summary>
    /// 获取活动实例
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IWFActivityInstance GetActivityInst(string id)
    {
        IWFActivityInstance actInst = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // This database read bypasses WFCacheManager, unlike CancelActivity, which only sees
            // cached activities.
            actInst = session.Load(typeof(WFActivityInstance), id, false) as WFActivityInstance;
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return actInst;
    }
    #endregion

    #region 组织机构管理

    public IList GetMemberInDepartment(string departmentid, bool includeParttime)
    {
        // The organization provider is fetched from OrganizationFactory on every call and never
        // stored. Each of these read wrappers forwards its arguments unchanged.
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetMemberInDepartment(departmentid, includeParttime);
    }

    public IList GetMemberInDuty(string dutyid, bool includeParttime)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetMemberInDuty(dutyid, includeParttime);
    }

    public IList GetMemberInDepartmentAndDuty(string Departmentid, string Dutyid, bool includeParttime)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetMemberInDepartmentAndDuty(Departmentid, Dutyid, includeParttime);
    }

    public IList GetUsersInRole(string roleid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetUsersInRole(roleid);
    }

    public IList GetUsersinGroup(string groupid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetUsersinGroup(groupid);
    }

    /// <summary>
    /// Every method here that takes useridorloginname resolves it through this call. Callers that
    /// dereference the result without a null check fail on an unknown login.
    /// </summary>
    public WFUser FindUser(string idOrloginName)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.FindUser(idOrloginName);
    }

    public WFDepartment GetDepartment(string idorName)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetDepartment(idorName);
    }

    public IList GetDepartmentofUser(string userid)
    {
        // This overload excludes part-time memberships by passing false.
        return GetDepartmentofUser(userid, false);
    }

    public IList GetDepartmentofUser(string userid, bool includeParttime)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetDepartmentofUser(userid, includeParttime);
    }

    public IList GetDutyofUser(string userid, bool includeParttime)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetDutyofUser(userid, includeParttime);
    }

    public IList GetRoleofUser(string userid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetRoleofUser(userid);
    }

    public IList GetGroupofUser(string userid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetGroupofUser(userid);
    }

    public WFUser GetRelateUser(string userid, string departmentid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetRelateUser(userid, departmentid);
    }

    public string AddUser(WFUser user)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // A non-empty password is hashed before storage. A null or empty one is stored as
            // given.
            if (!String.IsNullOrEmpty(user.Psw))
                user.Psw = CryptActor.HashPassword(user.Psw);
            session.Insert(user);
            return user.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void EditUser(WFUser user)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // Psw is cleared on the caller's own object before the update. Passwords are changed
            // only through ChangePsw, and the caller's object no longer holds its password
            // afterwards.
            user.Psw = null;
            session.Update(user);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public bool ChangePsw(string idOrloginName, string oldPsw, string newPsw)
    {
        // A null new password is refused outright. An empty string is allowed and stored unhashed,
        // as the inline note describes.
        if (newPsw == null)
            return false;
        ISession session = _factory.CreateSoonSession();
        bool changed = false;
        try
        {
            WFUser user = FindUser(idOrloginName);
            if (user == null)
                throw new Exception("工作流用户登录失败:" + idOrloginName + "用户不存在！");
            session.Open();
            // The old password must verify against the stored value. If it does not, nothing is
            // written and the method returns false rather than throwing.
            if (CryptActor.VerifyPassword(oldPsw, user.Psw))
            {
                if (newPsw == String.Empty)
                    user.Psw = newPsw;//设置为空，则可以不输入密码
                else
                    user.Psw = CryptActor.HashPassword(newPsw);
                session.Update(user);
                changed = true;
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return changed;
    }

    public void RemoveUser(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Role, department-duty and group memberships are deleted before the user row, all in
            // one transaction. A failure leaves the user and all the links intact.
            session.BeginTran();
            //级联删除用户在角色中的对应关系
            Expression ex = new Expression(typeof(WFRoleRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Userid", id);
            session.Delete(typeof(WFRoleRelation), ex);
            //级联删除用户在机构中的对应关系
            ex = new Expression(typeof(WFDepartDutyRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Userid", id);
            session.Delete(typeof(WFDepartDutyRelation), ex);
            //级联删除用户在组中的对应关系
            ex = new Expression(typeof(WFGroupRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Userid", id);
            session.Delete(typeof(WFGroupRelation), ex);
            //删除用户
            ex = new Expression(typeof(WFUser));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "ID", id);
            session.Delete(typeof(WFUser), ex);
            session.CommitTran();
        }
        catch (Exception e)
        {
            session.RollbackTran();
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddRole(WFRole role)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The role is inserted without duplicate checking, and its ID is returned as it stands
            // after Insert.
            session.Open();
            session.Insert(role);
            return role.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddDepartment(WFDepartment department)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            session.Insert(department);
            return department.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddGroup(WFGroup group)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(group);
            return group.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddDuty(WFDuty duty)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(duty);
            return duty.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddProxy(WFProxy Proxy)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            session.Insert(Proxy);
            return Proxy.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public string AddProxyProc(string proxyid, string procname)
    {
        WFProxyProcRelation procRelation = new WFProxyProcRelation();
        procRelation.Proxyid = proxyid;
        procRelation.Procname = procname;

        string[] keys = new string[] { "Proxyid", "Procname" };
        // A relation with the same Proxyid and Procname is looked for first. When one exists, its
        // ID is returned and nothing is inserted, so repeated calls are idempotent.
        IList pps = Load(procRelation, keys, true);
        if (pps.Count > 0)
        {
            return (pps[0] as WFProxyProcRelation).ID;
        }

        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(procRelation);
            return procRelation.ID;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveRole(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The user-role links go before the role row in one transaction, so no link is left
            // pointing at a deleted role.
            session.BeginTran();
            //级联删除在此角色上的角色用户对应关系
            Expression ex = new Expression(typeof(WFRoleRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Roleid", id);
            session.Delete(typeof(WFRoleRelation), ex);
            //删除角色
            session.Delete(typeof(WFRole), new Expression(typeof(WFRole))
                .SimpleExpression(ExpressionType.EQUAL, "ID", id));
            session.CommitTran();

        }
        catch (Exception e)
        {
            session.RollbackTran();
            {
                Logger.Write(e);
                throw e;
            }
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveDepartment(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Only duty relations naming this department and the department row itself are
            // deleted. Nothing else that refers to the department is touched.
            session.BeginTran();
            //级联删除在此机构上的用户对应关系
            Expression ex = new Expression(typeof(WFDepartDutyRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Departmentid", id);
            session.Delete(typeof(WFDepartDutyRelation), ex);
            //删除机构
            session.Delete(typeof(WFDepartment), new Expression(typeof(WFDepartment))
                .SimpleExpression(ExpressionType.EQUAL, "ID", id));
            session.CommitTran();

        }
        catch (Exception e)
        {
            session.RollbackTran();
            {
                Logger.Write(e);
                throw e;
            }
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 删除岗位
    /// </summary>
    public void RemoveDuty(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Relations that put users on this duty are removed in every department before the
            // duty row, in one transaction.
            session.BeginTran();

            //级联删除在此岗位上的用户对应关系
            Expression ex = new Expression(typeof(WFDepartDutyRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Dutyid", id);
            session.Delete(typeof(WFDepartDutyRelation), ex);

            //删除岗位
            session.Delete(typeof(WFDuty), new Expression(typeof(WFDuty))
                .SimpleExpression(ExpressionType.EQUAL, "ID", id));
            session.CommitTran();

        }
        catch (Exception e)
        {
            session.RollbackTran();
            {
                Logger.Write(e);
                throw e;
            }
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 删除组织
    /// </summary>
    public void RemoveGroup(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Group memberships are removed before the group row, in one transaction.
            session.BeginTran();
            //级联删除在此组上的用户对应关系
            Expression ex = new Expression(typeof(WFGroupRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Groupid", id);
            session.Delete(typeof(WFGroupRelation), ex);
            //删除组
            session.Delete(typeof(WFGroup), new Expression(typeof(WFGroup))
                .SimpleExpression(ExpressionType.EQUAL, "ID", id));
            session.CommitTran();

        }
        catch (Exception e)
        {
            session.RollbackTran();
            {
                Logger.Write(e);
                throw e;
            }
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 删除授权
    /// </summary>
    public void RemoveProxy(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The proxy's process list is removed before the proxy row, so GetProxyTasks and
            // LockTask cannot match a half-deleted proxy.
            session.BeginTran();
            //删除委派-流程对照
            Expression ex = new Expression(typeof(WFProxyProcRelation));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "Proxyid", id);
            session.Delete(typeof(WFProxyProcRelation), ex);
            //删除委派
            ex = new Expression(typeof(WFProxy));
            ex = ex.SimpleExpression(ExpressionType.EQUAL, "ID", id);
            session.Delete(typeof(WFProxy), ex);
            session.CommitTran();

        }
        catch (Exception e)
        {
            session.RollbackTran();
            {
                Logger.Write(e);
                throw e;
            }
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveProxyProc(string proxyid, string procname)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Removes only the one process name from the proxy, leaving the proxy and its other
            // names in place.
            Expression ex = new Expression(typeof(WFProxyProcRelation))
                .SimpleExpression(ExpressionType.EQUAL, "Proxyid", proxyid)
                .SimpleExpression(ExpressionType.EQUAL, "Procname", procname);
            session.Delete(typeof(WFProxyProcRelation), ex);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void EditRole(WFRole role)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            session.Update(role);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 编辑岗位
    /// </summary>
    public void EditDuty(WFDuty duty)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Update(duty);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void EditDepartment(WFDepartment department)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Update(department);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void EditGroup(WFGroup group)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Update(group);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void EditProxy(WFProxy Proxy)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            session.Update(Proxy);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 委派不能重新开启，开启则作为新的委派
    /// </summary>
    /// <param name="id"></param>
    public void CancelProxy(string id)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // The proxy is loaded ignoring relations, set to INVALIDATE and given a ToDate of now.
            // An unknown ID makes the property access throw, which is logged and rethrown.
            WFProxy proxy = session.Load(typeof(WFProxy), id, true) as WFProxy;
            proxy.State = ProxyState.INVALIDATE;
            proxy.ToDate = DateTime.Now;
            session.Update(proxy);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void AddUserToDepartDuty(string Departmentid, string Dutyid, string userid,
        string relateuserid, bool parttime)
    {
        WFDepartDutyRelation relation = new WFDepartDutyRelation();
        relation.Departmentid = Departmentid;
        relation.Dutyid = Dutyid;
        relation.Userid = userid;
        relation.RelateUserid = relateuserid;
        relation.Parttime = parttime;

        // Duplicates are judged by department, duty and user only. When such a relation already
        // exists, a different relateuserid or parttime value is not applied.
        string[] keys = new string[] { "Departmentid", "Dutyid", "Userid" };
        IList pps = Load(relation, keys, true);
        if (pps.Count > 0)
        {
            return;
        }

        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(relation);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void AddUserToRole(string Roleid, string Userid)
    {
        WFRoleRelation relation = new WFRoleRelation();
        relation.Userid = Userid;
        relation.Roleid = Roleid;

        // A user already in the role is left alone, so adding the same membership twice stores one
        // row.
        string[] keys = new string[] { "Userid", "Roleid" };
        IList pps = Load(relation, keys, true);
        if (pps.Count > 0)
        {
            return;
        }

        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(relation);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void AddUserToGroup(string groupid, string userid)
    {
        WFGroupRelation relation = new WFGroupRelation();
        relation.Userid = userid;
        relation.Groupid = groupid;

        // As with roles, an existing user-group pair returns early and nothing is inserted.
        string[] keys = new string[] { "Userid", "Groupid" };
        IList pps = Load(relation, keys, true);
        if (pps.Count > 0)
        {
            return;
        }

        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Insert(relation);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveUserFromDepartment(string Departmentid, string Userid)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression expr = new Expression(typeof(WFDepartDutyRelation));
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Userid", Userid);
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Departmentid", Departmentid);
            // Every duty relation of the user within this department is removed, whatever the
            // duty.
            session.Delete(typeof(WFDepartDutyRelation), expr);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// 从岗位中移除用户
    /// </summary>
    public void RemoveUserFromDuty(string Dutyid, string Userid)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression expr = new Expression(typeof(WFDepartDutyRelation));
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Userid", Userid);
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Dutyid", Dutyid);
            // The user is removed from this duty in every department, since no department
            // condition is given.
            session.Delete(typeof(WFDepartDutyRelation), expr);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveUserFromRole(string Roleid, string Userid)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression expr = new Expression(typeof(WFRoleRelation));
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Userid", Userid);
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Roleid", Roleid);
            session.Delete(typeof(WFRoleRelation), expr);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveUserFromGroup(string Groupid, string Userid)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            Expression expr = new Expression(typeof(WFGroupRelation));
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Userid", Userid);
            expr = expr.SimpleExpression(ExpressionType.EQUAL, "Groupid", Groupid);
            session.Delete(typeof(WFGroupRelation), expr);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    /// <summary>
    /// This wrapper and the following one-line loaders return the organization provider's lists as
    /// they are.
    /// </summary>
    public IList LoadDepartment() { return OrganizationFactory.GetOrganizationApp().LoadDepartment(); }

    public IList LoadDuty()
    {
        return OrganizationFactory.GetOrganizationApp().LoadDuty();
    }

    public IList LoadRole() { return OrganizationFactory.GetOrganizationApp().LoadRole(); }
    public IList LoadGroup() { return OrganizationFactory.GetOrganizationApp().LoadGroup(); }
    public IList LoadUser() { return OrganizationFactory.GetOrganizationApp().LoadUser(); }

    /// <summary>
    /// 获取当前活动的委派
    /// </summary>
    /// <param name="useridorloginname">拥有者标识符</param>
    /// <returns></returns>
    public IList LoadProxy(string useridorloginname)
    {
        // 以用户名、登录名为凭证进行身份验证
        WFUser user = FindUser(useridorloginname);
        IList plist = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // Only proxies given by this user whose State equals 0 are listed. An unknown user
            // fails on user.ID, and the failure is logged and rethrown.
            plist = session.Load(typeof(WFProxy), new Expression(typeof(WFProxy))
                .SimpleExpression(ExpressionType.EQUAL, "FromUser", user.ID)
                .SimpleExpression(ExpressionType.EQUAL, "State", 0), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            session.Close();
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return plist;
    }

    /// <summary>
    /// 获取委派对应的流程
    /// </summary>
    /// <param name="proxyid">委派标识符</param>
    /// <returns></returns>
    public IList<string> LoadProxyProc(string proxyid)
    {
        IList<string> plist = new List<string>();
        IList proxys = null;
        ISession session = _factory.CreateSoonSession();
        try
        {
            // The result lists the process definition names this proxy covers. GetProxyTasks
            // matches them against each task's ProcDefName.
            proxys = session.Load(typeof(WFProxyProcRelation), new Expression(typeof(WFProxyProcRelation))
                .SimpleExpression(ExpressionType.EQUAL, "Proxyid", proxyid), true);

            foreach (WFProxyProcRelation proc in proxys)
            {
                plist.Add(proc.Procname);
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            session.Close();
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return plist;
    }

    public WFDuty GetDuty(string idorName)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetDuty(idorName);
    }

    public WFRole GetRole(string idorName)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetRole(idorName);
    }

    public WFGroup GetGroup(string idorName)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetGroup(idorName);
    }

    public WFProxy GetProxy(string id)
    {
        WFProxy result;
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            object o = session.Load(typeof(WFProxy), id, false);
            // An unknown ID gives null rather than an exception.
            if (o == null)
                result = null;
            else
                result = o as WFProxy;
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw e;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return result;
    }

    public IList GetSubDepartments(string departmentid)
    {
        IWFOrganization app = OrganizationFactory.GetOrganizationApp();
        return app.GetSubDepartments(departmentid);
    }

    public void CreateSchema(string administrator)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // CreateTable runs first, then a user whose name and login are both the administrator
            // string is inserted. No password is set on that user.
            session.CreateTable();
            WFUser user = new WFUser();
            user.Name = administrator;
            user.LoginName = administrator;
            session.Insert(user);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            // The session goes back through _factory here, not through GetGlobalFactory().
            _factory.ReclaimSession(ref session);
        }
    }

    public void DropSchema()
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            session.Open();
            // The tables are dropped through the session. The session is closed before it is
            // reclaimed.
            session.DropTable();
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            session.Close();
            _factory.ReclaimSession(ref session);
        }
    }

    #region 自定义属性
    public object GetCustomAttribute(string id, string name)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        object value = null;

        // The cache is checked first. On a miss, the attribute set is read from the database but
        // not added to the cache, so the next call reads it again. Database errors propagate
        // without being logged.
        WFAttributes attr = WFCacheManager.Instance.FindAttributes(id);
        if (attr == null)
        {
            //加载属性
            ISession session = _factory.CreateSoonSession();

            try
            {
                session.Open();

                attr = session.Load(typeof(WFAttributes), id, false) as WFAttributes;
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }

        if (attr != null)
        {
            value = attr.GetValue(name);
        }
        return value;
    }

    public DictionaryEntry[] GetCustomAttributes(string id)
    {
        // A null or empty ID gives an empty array rather than null, and so does an ID with no
        // stored attribute set.
        if (string.IsNullOrEmpty(id))
        {
            return new DictionaryEntry[0];
        }
        WFAttributes attr = WFCacheManager.Instance.FindAttributes(id);
        if (attr == null)
        {
            //加载属性
            ISession session = _factory.CreateSoonSession();

            try
            {
                session.Open();

                attr = session.Load(typeof(WFAttributes), id, false) as WFAttributes;
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }

        if (attr != null)
        {
            return attr.Attributes;
        }

        return new DictionaryEntry[0];
    }

    public void SetCustomAttribute(string id, string name, object value)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        WFAttributes attr = WFCacheManager.Instance.FindAttributes(id);

        // A cached attribute set is changed in memory only, and nothing is written to the database
        // here. An uncached set is loaded, changed and updated straight away.
        if (attr != null)
        {
            attr.SetValue(name, value);
        }
        else
        {
            ISession session = _factory.CreateSoonSession();

            try
            {
                session.Open();

                attr = session.Load(typeof(WFAttributes), id, false) as WFAttributes;
                // If no attribute set exists for the ID, this call throws. The error is not caught
                // here and reaches the caller after the session is reclaimed.
                attr.SetValue(name, value);
                session.Update(attr);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
    }

    public void SetCustomAttributes(string id, DictionaryEntry[] parms)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        // This follows the same cache-or-database rule as SetCustomAttribute, applying every entry
        // in turn; each key is converted with ToString.
        WFAttributes attr = WFCacheManager.Instance.FindAttributes(id);

        if (attr != null)
        {
            foreach (DictionaryEntry entry in parms)
            {
                attr.SetValue(entry.Key.ToString(), entry.Value);
            }
        }
        else
        {
            ISession session = _factory.CreateSoonSession();

            try
            {
                session.Open();

                attr = session.Load(typeof(WFAttributes), id, false) as WFAttributes;
                foreach (DictionaryEntry entry in parms)
                {
                    attr.SetValue(entry.Key.ToString(), entry.Value);
                }
                session.Update(attr);
            }
            finally
            {
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }
    }
    #endregion

    #region 事件日志

    /// <summary>
    /// 记录事件,系统外部使用,外部必须使用该方法写入事件信息
    /// </summary>
    /// <param name="sender">发送者 特定工作流</param>
    /// <param name="token">外部条件</param>
    /// <param name="ip">IP地址</param>
    /// <param name="Remark">备注</param>
    public void AddEventTrack(string sender, string token, string ip, string Remark)
    {
        ISession session = _factory.CreateSoonSession();
        try
        {
            // One event-track row is written per call. Failures are logged and swallowed, so
            // callers never see an error from tracking.
            WFEventTrack track = new WFEventTrack();
            track.Sender = sender;
            track.Token = token;
            track.IP = ip;
            track.Remark = Remark;
            session.Open();
            session.Insert(track);
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public object ParsePropertyValue(WFEvent Event, string Value)
    {
        object o = null;

        try
        {
            // Only values written as ${name} are looked up; anything else is returned as the same
            // string. A null Value or Event throws here, and the method logs it and returns null.
            if (Value.StartsWith("${")
                && Value.EndsWith("}"))
            {
                // Example: "${amount}" loses the leading $ and then the braces, leaving "amount".
                string sValue = Value.TrimStart('$').Trim(new char[] { '{', '}' });
                // The lookup order is event attributes, activity fields, process instance
                // attributes, then global variables. The first non-null value wins, so a process
                // attribute hides a global variable of the same name.
                if (Event.Attributes.Count > 0)
                {
                    o = Event.Attributes[sValue];
                }
                if (null == o && null != Event.Activity)
                {
                    o = Event.Activity.Fields.GetValue(sValue);
                }

                if (null == o && null != Event.ProcInst)
                {
                    o = Event.ProcInst.Attributes.GetValue(sValue);
                }

                // When every other source gives null, the global variable table is tried. "${}"
                // reduces to an empty name, for which GetGlobalVariable returns null.
                if (null == o)
                {
                    o = GetGlobalVariable(sValue);
                }
            }
            else
            {
                o = Value;
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        return o;
    }

    #endregion

    #region 系统变量
    public string GetGlobalVariable(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        ISession session = null;

        try
        {
            session = DBSessionFactory.GetGlobalFactory().CreateSoonSession();

            // Variables are keyed by name. A missing one gives null, and errors are logged and
            // also give null.
            object o = session.Load(typeof(WFVariables), name, false);
            if (o != null)
            {
                return (o as WFVariables).Value;
            }
        }
        catch (Exception e)
        {
            Logger.Write(e);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return null;
    }

    public void SetGlobalVariable(string name, string value)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        ISession session = null;

        try
        {
            WFVariables variable = new WFVariables() { Name = name, Value = value };

            session = _factory.CreateSoonSession();

            // The existence check decides between insert and update. The stored row is then
            // replaced by a fresh object holding only the name and the value.
            object o = session.Load(typeof(WFVariables), name, true);
            if (o == null)
                session.Insert(variable);
            else
                session.Update(variable);
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }
    #endregion

    #region 受信任的客户端
    public void AddTrustClient(string ip, string note)
    {
        ISession session = null;
        try
        {
            // Adds a client row by IP and note, without duplicate checking.
            WFTrustClient trust = new WFTrustClient()
            {
                ip = ip,
                Note = note
            };
            session = _factory.CreateSoonSession();
            session.Insert(trust);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public void RemoveTrustClient(string ip)
    {
        ISession session = null;
        try
        {
            session = _factory.CreateSoonSession();
            // Deletes every row with this IP; an unknown IP deletes nothing.
            session.Delete(typeof(WFTrustClient), new Expression(typeof(WFTrustClient))
                .SimpleExpression(ExpressionType.EQUAL, "ip", ip));
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
    }

    public IList LoadTrustClient()
    {
        IList list = new ArrayList();
        ISession session = null;
        try
        {
            session = _factory.CreateSoonSession();
            // Returns every stored client row, ignoring relations. Errors are logged and rethrown.
            list = session.Load(typeof(WFTrustClient), true);
        }
        catch (Exception e)
        {
            Logger.Write(e);
            throw;
        }
        finally
        {
            DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
        }
        return list;
    }
    #endregion

    public DataSet Query(Type type) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			// This generic data-access block opens a session, passes the call straight to
			// ISession, and logs and rethrows any failure. The results come from the session
			// unchanged.
			return session.Query(type);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public DataSet Query(object obj, params string[] parms) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			// The sample object and property names are passed to the session as given.
			return session.Query(obj, parms);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public IList Load(object obj, string parm, bool ignoreRelation) {
		// A single property name is wrapped in a one-element array for the array overload.
		return Load(obj, new string[] { parm }, ignoreRelation);
	}

	public IList Load(object obj, string[] parms, bool ignoreRelation) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			// AddProxyProc and the AddUserTo methods use this overload for duplicate checks. They
			// pass a filled relation object and the property names that must match.
			return session.Load(obj, parms, ignoreRelation);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public int Update(object obj) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			// The returned number is whatever the session's Update returns.
			return session.Update(obj);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public int Delete(object obj) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			return session.Delete(obj);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public int Delete(object obj, string[] parms) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			return session.Delete(obj, parms);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public int Insert(object obj) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			return session.Insert(obj);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public int ExecuteNonQuery(string sql) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			// The SQL text goes to the session unchanged, with no parameters. The returned count
			// comes straight from the session.
			return session.ExecuteNonQuery(sql);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public object ExecuteScalar(string sql) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			return session.ExecuteScalar(sql);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public DataSet QueryDataSet(string sql) {
		ISession session = _factory.CreateSoonSession();
		try {
			session.Open();
			return session.QueryDataSet(sql);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public DataSet ToDataSet(Type type, IList list) {
		ISession session = _factory.CreateSoonSession();
		try {
			// Converting between entities and DataSets needs no connection here, so this method
			// and FromDataSet never call Open.
			return session.ToDataSet(type, list);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}

	public IList FromDataSet(Type type, DataSet ds, bool ignoreRelation) {
		ISession session = _factory.CreateSoonSession();
		try {
			return session.FromDataSet(type, ds, ignoreRelation);
		}
		catch (Exception e) {
			Logger.Write(e);
			throw e;
		}
		finally {
			DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
		}
	}
	#endregion

	#region 工作流引擎插件服务
	/// <summary>
	/// 调度引擎中的流程
	/// </summary>
	/// <param name="Event"></param>
	public void SendEvent(WFEvent Event) {
		// Every event raised in this class except the one in CompleteTaskSync reaches the engine
		// through this call.
		_engine.SendEvent(Event);
	}

	public System.Threading.RegisteredWaitHandle RegisterWaitForSingleObject(System.Threading.WaitHandle WaitObject, 
		System.Threading.WaitOrTimerCallback callBack, object state, int milliseconds, bool executeOnlyOnce) {
		// Forwards to the engine with the same argument list as
		// ThreadPool.RegisterWaitForSingleObject's overload that takes the timeout as an int.
		return _engine.RegisterWaitForSingleObject(WaitObject, callBack, state, milliseconds, executeOnlyOnce);
	}

	public bool QueueUserWorkItem(System.Threading.WaitCallback callBack, object state) {
		// Forwards to the engine with the same arguments as ThreadPool.QueueUserWorkItem that
		// takes a state object.
		return _engine.QueueUserWorkItem(callBack, state);
	}

    public void WriteLog(string message)
    {
        // Writes a plain message through the same Logger used for every error logged in this
        // class.
        Logger.Write(message);
    }
    #endregion
}
}
