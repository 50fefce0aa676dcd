/*
 * Keeps one process-wide table of assemblies loaded from the plug-in folder under the configured
 * application path, keyed by assembly full name, which ActivityFactory consults before calling
 * Assembly.Load. LoadCustomAssembly loads each .dll already in the folder. StartWatch then routes
 * created or changed .dll files through a FolderWatcher into OnChanged, which loads them the same
 * way. A file that fails to load is logged and skipped, so the remaining files still load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// Loads the custom assemblies (action plug-ins, organisation APIs) from the plug-in folder
	/// beside the program and keeps loading those copied there later.
	/// </summary>
	public sealed class AssemblyWatcher
	{
		/// <summary>
		/// The constructor is private, so this is the only instance.
		/// </summary>
		public static readonly AssemblyWatcher Instance = new AssemblyWatcher();

		private readonly IDictionary<string, Assembly> m_Assemblies = new Dictionary<string, Assembly>();
		private FileSystemWatcher m_Watcher;

		private AssemblyWatcher() { }

		/// <summary>
		/// The loaded assemblies by full name.
		/// </summary>
		public IDictionary<string, Assembly> Assemblies
		{
			get { return m_Assemblies; }
		}

		private string Folder
		{
			get { return WFConfiguration.Instance.ApplicationPath + WFConfiguration.CUSTOMASSEMBLYFOLDER; }
		}

		public void LoadCustomAssembly()
		{
			if (!Directory.Exists(Folder))
				return;
			foreach (string file in Directory.GetFiles(Folder, "*.dll"))
			{
				try
				{
					LoadAssembly(file);
				}
				catch (Exception e)
				{
					Logger.Write(e);
				}
			}
		}

		public void StartWatch()
		{
			// A second call does nothing, and without the folder nothing is watched.
			if (m_Watcher != null || !Directory.Exists(Folder))
				return;
			FolderWatcher folderWatcher = new FolderWatcher(new FileSystemEventHandler(OnChanged));
			m_Watcher = new FileSystemWatcher(Folder, "*.dll");
			m_Watcher.Created += new FileSystemEventHandler(folderWatcher.OnFileChanged);
			m_Watcher.Changed += new FileSystemEventHandler(folderWatcher.OnFileChanged);
			m_Watcher.EnableRaisingEvents = true;
		}

		public Assembly LoadAssembly(string path)
		{
			Assembly assembly = Assembly.LoadFrom(path);
			// LoadAssembly can run from watcher callbacks while other code also calls it, so
			// writes to the table are locked.
			lock (m_Assemblies)
			{
				// A full name already in the table has its entry replaced by the newly loaded
				// assembly.
				m_Assemblies[assembly.FullName] = assembly;
			}
			return assembly;
		}

		private void OnChanged(object sender, FileSystemEventArgs e)
		{
			try
			{
				LoadAssembly(e.FullPath);
			}
			catch (Exception ex)
			{
				Logger.Write(ex);
			}
		}
	}
}
