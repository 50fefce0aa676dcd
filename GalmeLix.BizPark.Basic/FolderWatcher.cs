/*
 * Debounces file-system change events. OnFileChanged stores the first event seen for each file
 * name in a shared table and restarts a one-shot timer. PostedWatch runs on the timer thread once
 * timerInterval milliseconds pass with no new event. It takes the stored entries, empties the
 * table, and calls the handler once per name. A named mutex guards the table between the two
 * threads.
 */
using System;
using System.Runtime;
using System.Threading;
using System.IO;
using System.Collections;
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 监view文件夹中的文件变化。
	/// </summary>
	public class FolderWatcher
	{
		private Timer timer=null;
		private int timerInterval=3000;
		private Hashtable htTable = new Hashtable();
		private FileSystemEventHandler handler = null;

		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <remarks>
		///	使用本构造函数时，默认为3秒。
		///	在监听后的3秒周期内，同一文件超过一次的通知只返回第一次。
		/// </remarks>
		/// <param name="watchHandler">处理监听的addr。</param>
		public FolderWatcher(FileSystemEventHandler watchHandler)
		{
			// The timer is created idle, with an infinite due time and period, so nothing fires
			// until the first OnFileChanged arms it.
			this.timer = new Timer( new TimerCallback(PostedWatch), null, Timeout.Infinite, Timeout.Infinite);
			this.handler = watchHandler;
		}

		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <remarks>
		/// 			系统将在监听到文件有变化后，在timerInterval后
		///（取消该段时间中的其它事件）返回该段时间中每个文件的第一个事件。
		/// </remarks>
		/// <param name="watchHandler">处理监听的addr。</param>
		/// <param name="timerInterval">单位毫秒。</param>
		public FolderWatcher(FileSystemEventHandler watchHandler, int timerInterval)
		{
			this.timer = new Timer( new TimerCallback(PostedWatch), null, Timeout.Infinite, Timeout.Infinite);
			this.timerInterval =timerInterval;
			this.handler = watchHandler;
		}

		/// <summary>
		/// 监听addr，将监听到的内容缓存到队列中。
		/// </summary>
		public void OnFileChanged(object sender, FileSystemEventArgs e)
		{
			Mutex mutex = new Mutex(false,"UCServicesHashTableMutex");
			mutex.WaitOne();
			// Later events for a name already stored in this window are dropped, so a Created
			// followed by a Changed for the same file delivers only Created.
			if (!htTable.Contains(e.Name))
				htTable[e.Name] = e;
			mutex.ReleaseMutex();
			// Each event pushes the single firing back by the full interval. With 3000 ms and
			// events 1 s apart, the timer fires once, 3 s after the last event.
			this.timer.Change(this.timerInterval,Timeout.Infinite);
		}

		/// <summary>
		/// 监听到内容后，将缓存内容传给处理addr。
		/// </summary>
		/// <param name="obj">完成一次监听事件之后留下的/论。</param>
		private void PostedWatch(object obj)
		{
			Mutex mutex = new Mutex(false,"UCServicesHashTableMutex");
			mutex.WaitOne();

			// The entries are taken and the table is cleared while the mutex is held. The handler
			// calls below then run without the lock, and events arriving meanwhile start the next
			// batch.
			DictionaryEntry[] entries = ConvertActor.FromHashTable(this.htTable);
			this.htTable.Clear();

			mutex.ReleaseMutex();
			foreach(DictionaryEntry entry in entries)
				this.handler(this, (FileSystemEventArgs) entry.Value);
		}
	}
}
