/*
 * Application-level calls into the workflow: creating process definitions from XML, creating and
 * starting process instances, controlling processes, activities and tasks, querying their state,
 * and reading or writing custom attributes by id. Users and departments are passed as strings
 * through parameters such as useridorloginname and departidorname rather than as objects.
 */
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Summary description for IWFProcessApp.
	/// </summary>
	public interface IWFProcessApp
	{
		#region 流程定义操作

		/// <summary>
		/// The process XML and the graphic XML are supplied in one call, together with a user
		/// string and a password.
		/// </summary>
		string CreateProcessDefinition (string ProcXml,string GraphicXml,string useridorloginname,string psw);

		string CreateProcInst(string ProcDefName,string Name,string DisplayName,string useridorloginname, string departidorname);
		
		string CreateProcInstByID(string ProcDefID,string Name,string DisplayName,string useridorloginname, string departidorname);

		void StartProcInst(string ProcessID);

		/// <summary>
		/// Takes the same arguments as CreateProcInst, plus a params array, so callers may add zero
		/// or more DictionaryEntry values after departidorname.
		/// </summary>
		string StartProcess (string ProcDefName,string Name,string DisplayName,string useridorloginname,string departidorname,params DictionaryEntry []Attributes);
		#endregion

		#region 过程操作

		void CancelProcess(string ProcessID);

		void ResumeProcess(string ProcessID);

		void SuspendProcess(string ProcessID);
		#endregion

		#region 活动操作

		void CancelActivity(string ActivityID);

		void CompleteActivity(string ActivityID);

		/// <summary>
		/// Overloaded: this form names the activity within a process, while the next one takes an
		/// activity id alone.
		/// </summary>
		void StartActivity(string ProcessID,string Name);

		void StartActivity(string ActivityID);
		#endregion

		#region 任务操作

		void CompleteTask (string TaskID,string useridorloginname,string departmentidorname);

		void CompleteTaskSync (string TaskID,string useridorloginname,string departmentidorname);

		/// <summary>
		/// Parameter order here is department then user, as in CreateSubTask and GetTasks, but
		/// CompleteTask and CompleteTaskSync take user then department; swapping them compiles
		/// silently because both are strings.
		/// </summary>
		void ReassignTask (string TaskID,string departmentidorname,string useridorloginname);

		void CreateSubTask (string TaskID,string departmentidorname,string useridorloginname,string Task);

		/// <summary>
		/// The GetTasks overloads narrow progressively: user only, then department and user, then
		/// those two plus a token.
		/// </summary>
		IList GetTasks(string departmentidorname, string useridorloginname);

		IList GetTasks(string departmentidorname, string useridorloginname,string token);

		IList GetTasks(string useridorloginname);

		IList GetProxyTasks(string useridorloginname);

		IList GetTasksbyActivity(string activityid);

		IList GetTasksbyProcess(string processid);

		IList GetCompleteTasks(string departmentidorname, string useridorloginname);

		IList GetCompleteTasks(string departmentidorname, string useridorloginname,string token);

		IList GetCompleteTasks(string useridorloginname);

		/// <summary>
		/// Both return bool; unlocking needs only the task id, while locking also names the user.
		/// </summary>
		bool LockTask (string taskID,string useridorloginname);

		bool UnlockTask (string  taskID);

		/// <summary>
		/// The bool parameter shares its name with the CompleteActivity method and is passed
		/// alongside the task id.
		/// </summary>
		void CancelTask(string TaskID,bool CompleteActivity);
		#endregion

		#region 相关信息
		IWFProcessInstance GetProcessInst(string ProcessID);

		IList GetAllActivityInst(string ProcessID,bool ignoreRelation);

		IDictionary GetActivityStates (string ProcessID);

		WFGraphic GetProcessGraphic (string ProcessID);

		WFGraphic GetProDefGraphic (string DefID);

		#endregion

		#region 数据维护
		string RevokeProcessDefinition(string name);

		void GetbackTasks(string Procid,string Activityid);

		void RemindTask (string ActivityID,bool Priority);

		void Rollback(string Procid,string Activityid);

		IList LoadAllProcessDef();

		IList LoadProcess (ProcessStates states);

		IList LoadTask (TaskStates states);

		IList LoadTaskPlan ();

		string AddTaskPlan (WFTaskPlan plan);

		void RemoveTaskPlan (string id);
		#endregion

		#region 高级
		IList LoadParticProcess (string useridorloginname);

		/// <summary>
		/// The start and count overloads in this region page the results of the matching unpaged
		/// calls above.
		/// </summary>
		IList LoadParticProcess (string useridorloginname,int start,int count);

		IList LoadTask (TaskStates states,int start,int count);

		IList LoadProcess (ProcessStates states,int start,int count);

		IList GetCompleteTasks(string useridorloginname,int start,int count);
	
		IList GetCompleteTasks(string departmentidorname, string useridorloginname,string token,int start,int count);

		WFTask GetTask (string taskid);

		IWFProcessDefinition GetProcessDefinition(string id);

		IWFActivityInstance GetActivityInst(string id);
		#endregion

		#region 自定义流程属性
		/// <summary>
		/// Custom attributes are addressed by an id string: single values by name, or the whole set
		/// as a DictionaryEntry array.
		/// </summary>
		object GetCustomAttribute(string id,string name);
		DictionaryEntry[] GetCustomAttributes(string id);
		void SetCustomAttribute(string id,string name,object value);
		void SetCustomAttributes(string id,DictionaryEntry[] parms);
		#endregion
	}
}
