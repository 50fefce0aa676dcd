/*
 * Runs a workflow engine as a single static instance: the static constructor loads configuration,
 * the table map, the global database session factory and authorization, then creates Engine. Start
 * loads custom assemblies, queues Restore to reload unfinished work from the database, and
 * registers two thread-pool waits. Run drains the event queue whenever runSignal is set or every
 * 30 seconds, and Clean purges caches and stored events every 24 hours. A background thread polls
 * scheduled task plans once a minute and starts their processes. The state field gates everything:
 * Start works only from Completed, Stop only from Pending, and the Run and plan loops exit once it
 * leaves Pending.
 */
using System;
using System.Threading;
using System.Collections;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 流程引擎类
	/// </summary>
	public class WFEngine : WFThreadPool
	{
		#region Define System Configuration
		static WFEngine()
		{
			try
			{
				WFConfiguration config = WFConfiguration.Instance;
				config.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;	
			
				TableManagement.BuildTableMap();
				// The session factory reads its provider and connection string from the
				// configuration instance loaded above.
				DBSessionFactory.BuildGlobalFactory(WFConfiguration.Instance.Provider, 
					WFConfiguration.Instance.ConnectionString);
				Authorization.BuildAuthorization();
			}
			catch(Exception e)
			{
				// The error is logged and rethrown, so a setup failure surfaces as a type
				// initialization error and Engine is never assigned.
				System.Diagnostics.Debug.WriteLine(e.Message);
				Logger.Write(e);
				throw;
			}
			Engine = new WFEngine();
		}
		#endregion

		private WFQueueManager queueMgr = WFQueueManager.Instance;
		/// <summary>
		/// Starts as Completed so the first Start call passes its guard; Pending means running.
		/// </summary>
		private RunningStates state = RunningStates.Completed;
		private RegisteredWaitHandle handler;
		private RegisteredWaitHandle handlerClean;
		private AutoResetEvent runSignal;
		private AutoResetEvent cleanSignal;
		/// <summary>
		/// Number of events Run is currently executing across concurrent timer callbacks.
		/// </summary>
		private int currentCount = 0;

		/// <summary>
		/// 构造一个流程执行引擎
		/// </summary>
		protected WFEngine() : base() { }

		#region Public Methods

		/// <summary>
		/// 流程执行引擎实例，提供对流程执行引擎的单件访问方式
		/// </summary>
		public static readonly WFEngine Engine;

		/// <summary>
		/// 启动流程执行引擎
		/// </summary>		
		public virtual void Start()
		{
			// Calling Start while already running does nothing.
			if(state != RunningStates.Completed)
				return;

			try
			{
				AssemblyWatcher.Instance.LoadCustomAssembly();
				AssemblyWatcher.Instance.StartWatch();
				state = RunningStates.Pending;

				this.QueueUserWorkItem(new WaitCallback(this.Restore), null);
				// Created signaled so Run fires as soon as it is registered; the 30000 ms timeout
				// also triggers Run every 30 seconds without a Wakeup, and passing false keeps the
				// wait registered.
				runSignal = new AutoResetEvent(true);
				handler = RegisterWaitForSingleObject(runSignal,new WaitOrTimerCallback(this.Run), null, 30000, false);
				cleanSignal = new AutoResetEvent(false);
				// cleanSignal starts unsignaled, so Clean normally fires on the 86400000 ms (24
				// hour) timeout.
				handlerClean = RegisterWaitForSingleObject(cleanSignal, new WaitOrTimerCallback(this.Clean), null, 86400000,false);
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(TaskPlanThread));
				thread.IsBackground = true;
				thread.Start();
				
				Logger.Write("Engine started");				
			}
			catch(Exception e)
			{
				// Errors are only logged, so callers get no signal of a failed start.
				Logger.Write(e);
			}	
		}
		
		/// <summary>
		/// 停止任务执行引擎
		/// </summary>
		public virtual void Stop()
		{
			if(state != RunningStates.Pending)
				return;

			try
			{
				// Unregistering stops further Run and Clean callbacks; loops already running end
				// when they next see that state is no longer Pending.
				handler.Unregister(runSignal);
				runSignal.Close();
				handlerClean.Unregister(cleanSignal);
				cleanSignal.Close();
				state = RunningStates.Completed;
				Logger.Write("Engine stopped");
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}
		}

		/// <summary>
		/// 唤醒队列执行线程
		/// </summary>
		public virtual void Wakeup()
		{
			try
			{
				// Ignored unless running, so events sent while stopped stay queued until the next
				// Start fires Run.
				if(state != RunningStates.Pending)
					return;
				runSignal.Set();
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}
		}

		/// <summary>
		/// 在流程引擎队列中加入一个事件
		/// </summary>
		/// <param name="Event">流程事件</param>
		public virtual void SendEvent(WFEvent Event)
		{
			try
			{
				queueMgr.SendEvent(Event);
				Wakeup();
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}
		}

		/// <summary>
		/// 直接执行一个事件
		/// </summary>
		/// <param name="Event">流程事件</param>
		public virtual void ExecEvent(WFEvent Event)
		{
			try
			{
				// Runs the event on the caller's thread while holding the same per-instance mutex
				// that Run uses, so it does not overlap queued events of the same process
				// instance; events without a process instance are ignored.
				if(Event != null && Event.ProcInst != null)
				{
					WFMutex mutex = WFCacheManager.Instance.FindMutex(Event.ProcInst);
					lock(mutex.SyncRoot)
					{
						IWFHandler handler = HandlerFactory.CreateHandler(Event);
						if(handler != null)
							handler.Execute(Event);
					}
				}
			}
			catch(Exception e)
			{
				// On failure the event is marked as an exception, completed and time-stamped, then
				// saved; any error while saving is swallowed and the original exception is
				// rethrown.
				ISession seesion = null;
				try
				{
					Event.State = EventStates.Exception;
					Event.RunningState = RunningStates.Completed;
					Event.CompleteDate = DateTime.Now;
					Event.Error = e.Message;

					seesion = DBSessionFactory.GetGlobalFactory().CreateSession();
					seesion.Open();
					seesion.Update(Event);
				}
				catch{}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref seesion);
				}
				throw e;
			}
		}
		#endregion
		#region Private & Protected Methods
		/// <summary>
		/// 执行消息队列
		/// </summary>
		private void Run(object state, bool timedOut)
		{
			// In evaluation mode, three months after the activation date the engine stops itself
			// on the next Run.
			if( Authorization.BuildAuthorization().lisenceMode == LisenceMode.Evaluation &&
				Authorization.BuildAuthorization().ActiveDate.AddMonths(3) < DateTime.Now)
			{
				this.Stop();
				return;
			}
			// A MaxWorkThread of zero or less means no limit. The counter is shared across timer
			// callbacks and changed with Interlocked, so no count is lost; the cap is checked once
			// before the loop, so it is approximate under concurrency.
			if(WFConfiguration.Instance.MaxWorkThread > 0 && currentCount >= WFConfiguration.Instance.MaxWorkThread)
				return;
			// Drains the queue until it is empty or the engine stops; each event is processed to
			// completion before the next is taken.
			while(this.state == RunningStates.Pending)
			{
				object objQueue = queueMgr.GetNextEvent();
				if(objQueue == null)
					break;

				// Items that are not WFEvent are dequeued and dropped without processing.
				WFEvent Event = objQueue as WFEvent;
				try
				{
					// Counted before handling and released in finally, so a failing event still
					// frees its slot.
					Interlocked.Increment(ref currentCount);
					if(Event != null && Event.ProcInst != null)
					{
						WFMutex mutex = WFCacheManager.Instance.FindMutex(Event.ProcInst);
						lock(mutex.SyncRoot)
						{
							IWFHandler handler = HandlerFactory.CreateHandler(Event);
							if(handler != null)
								handler.Execute(Event);
						}
					}	
				}
				catch(Exception e)
				{
					// Records the failure as ExecEvent does, but logs instead of rethrowing so the
					// loop continues with the next event.
					ISession seesion = null;
					try
					{
						Event.State = EventStates.Exception;
						Event.RunningState = RunningStates.Completed;
						Event.CompleteDate = DateTime.Now;
						Event.Error = e.Message;

						seesion = DBSessionFactory.GetGlobalFactory().CreateSession();
						seesion.Open();
						seesion.Update(Event);
					}
					catch{}
					finally
					{
						DBSessionFactory.GetGlobalFactory().ReclaimSession(ref seesion);
					}
					Logger.Write(e);
				}
				finally
				{
					if(currentCount > 0)
						Interlocked.Decrement(ref currentCount);
				}
			}
		}

		/// <summary>
		/// 恢复未处理完的消息
		/// </summary>
		protected virtual void Restore(object o)
		{
			ISession session = null;
			try
			{		
				session = DBSessionFactory.GetGlobalFactory().CreateSession();
				session.Open();

				// Process instances with Mark1 equal to 0 are cached with their attributes first,
				// then events with Mark1 equal to 0 are requeued.
				Expression expr = new Expression(typeof(WFProcessInstance));
				expr = expr.SimpleExpression(ExpressionType.Equals, "Mark1", 0);
				IList list = session.Load(typeof(WFProcessInstance), expr);
				
				for(int i = 0; i < list.Count; i++)
				{
					WFProcessInstance inst = list[i] as WFProcessInstance;
					WFCacheManager.Instance.AddProcessInstance(inst);
					WFCacheManager.Instance.AddAttributes(inst.Attributes);
				}
				
				IWFApplication app = new WFApplication();
				list = null;
				expr = new Expression(typeof(WFEvent));
				expr = expr.SimpleExpression(ExpressionType.Equals, "Mark1", 0);
				session.Open();
				list = session.Load(typeof(WFEvent), expr);

				for(int i = 0; i < list.Count; i++)
				{
					// Events without a process instance are skipped; the rest share one
					// application object and go through SendEvent, which also wakes Run.
					if((list[i] as WFEvent).ProcInst != null)
					{
						(list[i] as WFEvent).Application = app;
						this.SendEvent(list[i] as WFEvent);
					}
				}
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}
			finally
			{
				DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);			
			}
		}
		/// <summary>
		/// 清除过期的资源
		/// </summary>
		protected virtual void Clean(object o, bool b)
		{
			try
			{
				// Each cleanup step has its own try, so a cache or queue failure does not prevent
				// the database delete or the licence check.
				WFCacheManager.Instance.CleanMutex();
				this.queueMgr.CleanQueue();
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}

			ISession session = null;
			try
			{
				session = DBSessionFactory.GetGlobalFactory().CreateSession();
				Expression expr = new Expression(typeof(WFEvent));
				expr.SimpleExpression(ExpressionType.Equals, "Mark1", 1);
				session.Delete(typeof(WFEvent), expr);
			}
			catch(Exception e)
			{
				Logger.Write(e);
			}
			finally
			{
				DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session); 
			
			}

			// In evaluation mode, once a month has passed since activation, each Clean sets
			// MaxWorkThread and MaxDBPool to 5, capping concurrent Run work.
			if( Authorization.BuildAuthorization().lisenceMode == LisenceMode.Evaluation)
			{
				if(Authorization.BuildAuthorization().ActiveDate.AddMonths(1) < DateTime.Now)
				{
					WFConfiguration.Instance.MaxWorkThread = 5;
					WFConfiguration.Instance.MaxDBPool = 5;
				}
			}
		}
        
		private void TaskPlanThread()
		{
			IList planlist;
			ISession session = null;
			Expression planexpr;
			WFTaskPlan taskplan = null;
			try
			{
				// At startup every active plan has its run count reset to zero and its expired
				// flag cleared, so schedules restart with each engine start.
				session = DBSessionFactory.GetGlobalFactory().CreateSession();
				session.Open();

				planexpr = new Expression(typeof(WFTaskPlan));
				planexpr = planexpr.SimpleExpression(ExpressionType.Equals,"IsActived",true);

				planlist = session.Load(typeof(WFTaskPlan),planexpr,true);

				for(int i = 0; i<planlist.Count;i++)
				{
					taskplan = planlist[i] as WFTaskPlan;
					taskplan.Runnedtimes =0;
					taskplan.Expired = false;
					session.Update(taskplan);
				}
			}
			catch(Exception ex)
			{
				Logger.Write(ex);
			}
			finally
			{
				DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session); 
			}

			IWFApplication app = new WFApplication();

			// Polls while running: a non-expired plan with a process name starts when its start
			// time has arrived, provided Runtimes is 0 (no limit) or above Runnedtimes; otherwise
			// it is marked expired.
			while(this.state == RunningStates.Pending)
			{
				try
				{
					session = DBSessionFactory.GetGlobalFactory().CreateSession();
					session.Open();

					planexpr = new Expression(typeof(WFTaskPlan));
					planexpr = planexpr.SimpleExpression(ExpressionType.Equals,"Expired",false);

					planlist = session.Load(typeof(WFTaskPlan),planexpr,true);

					for(int i = 0; i<planlist.Count;i++)
					{
						taskplan = planlist[i] as WFTaskPlan;
						if(taskplan.ProcessName != null && taskplan.ProcessName != string.Empty)
						{
							if(taskplan.Runtimes == 0 || taskplan.Runtimes > taskplan.Runnedtimes)
							{
								if(taskplan.StartDatetime <= DateTime.Now )
								{
									// The process is started for the plan's principal in the first
									// department returned for that user.
									WFUser principal = app.FindUser(taskplan.Principal);

									IList list = app.GetDepartmentofUser(principal.ID);

									// A principal with no department skips this plan; the
									// remaining plans of the pass still run.
									if(list.Count == 0 ) continue;

									// A non-empty result counts as a start: the run count rises
									// and the next start is Timespan minutes from now, e.g.
									// Timespan 30 after a run at 9:00 gives 9:30.
									if(app.StartProcess(taskplan.ProcessName,taskplan.ProcessName,
										taskplan.ProcessName + taskplan.StartDatetime,principal.ID,(list[0] as WFDepartment).ID) != string.Empty)
									{
										System.Diagnostics.Debug.WriteLine("成功启动"+taskplan.ProcessName);
										taskplan.Runnedtimes = taskplan.Runnedtimes + 1;
										taskplan.StartDatetime = DateTime.Now.AddMinutes(taskplan.Timespan);
										session.Update(taskplan);
									}
								}
							}
							else
							{
								taskplan.Expired = true;
								session.Update(taskplan);
							}
						}
					}

				}
				catch(Exception ex)
				{
					Logger.Write(ex);
				}
				finally
				{
					DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
				}

				planlist	= null;
				taskplan	= null;
				planexpr	= null;

				// Waits 60000 ms (one minute) between passes, so a stop is noticed within about a
				// minute.
				System.Threading.Thread.Sleep(60000);
			}
		}
		#endregion

	}
}
