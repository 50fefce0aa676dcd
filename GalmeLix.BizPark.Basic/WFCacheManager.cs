/*
 * Keeps one process-wide store, reached through the static Instance, for three kinds of shared
 * objects keyed by string ID: attribute sets, process instances and one WFMutex per process. Mutex
 * lookup, removal and cleanup run under a private lock object, while the other two caches are
 * plain Hashtable reads and writes. Activity instances are not stored here; they are loaded from
 * the database on each request.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public sealed class WFCacheManager
    {
        private IDictionary m_Attributes = new Hashtable();
        private IDictionary m_ProcessInstances = new Hashtable();
        private IDictionary<string, WFMutex> m_Mutexs = new Dictionary<string, WFMutex>();

        /// <summary> 
        /// Threading对象
        /// </summary> 
        private object m_Lock = new object();

        /// <summary>
        /// The private constructor leaves this field as the only instance.
        /// </summary>
        public static readonly WFCacheManager Instance = new WFCacheManager();

        private WFCacheManager()
        {
        }

        public WFMutex FindMutex(IWFProcessInstance Process)
        {
            // Lookup and insertion happen under one lock, so two threads asking for the same
            // process ID get the same WFMutex instead of each creating one.
            lock (this.m_Lock)
            {
                WFMutex mutex;
                if (!m_Mutexs.TryGetValue(Process.ID, out mutex))
                {
                    mutex = new WFMutex(Process);
                    m_Mutexs[Process.ID] = mutex;
                }
                return mutex;
            }
        }

        /// <summary>
        /// Activity instances are not cached; they are read from the database by ID.
        /// </summary>
        public IWFActivityInstance FindActivityInstances(string ID)
        {
            ISession session = DBSessionFactory.GetGlobalFactory().CreateSoonSession();
            try
            {
                session.Open();
                return session.Load(typeof(WFActivityInstance), ID, true) as IWFActivityInstance;
            }
            finally
            {
                // The session is given back to the factory in finally, so it is reclaimed even
                // when Open or Load throws. A loaded object that is not an IWFActivityInstance
                // comes back as null from the as cast.
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }

        public void RemoveMutex(string ID)
        {
            lock (this.m_Lock)
            {
                m_Mutexs.Remove(ID);
            }
        }

        public void CleanMutex()
        {
            string[] keys;

            // Keys are copied out first so that entries can be removed inside the loop without
            // changing the dictionary while it is being enumerated.
            lock (this.m_Lock)
            {
                keys = new string[m_Mutexs.Count];
                m_Mutexs.Keys.CopyTo(keys, 0);
            }

            foreach (string s in keys)
            {
                // Each key is checked and removed under the lock; one removed meanwhile is skipped.
                lock (this.m_Lock)
                {
                    WFMutex mutex;
                    if (m_Mutexs.TryGetValue(s, out mutex) && mutex.GetState() == RunningStates.Stopped)
                    {
                        m_Mutexs.Remove(s);
                    }
                }
            }
        }

        /// <summary>
        /// 加入到缓冲区中
        /// </summary>
        /// <param name="Attributes"></param>
        public void AddAttributes(WFAttributes Attributes)
        {
            // Entries are keyed by the set's ID, so adding another set with the same ID replaces
            // the earlier one, and finding an unknown ID returns null.
            m_Attributes[Attributes.ID] = Attributes;
        }

        /// <summary>
        /// 从缓存区中取出
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public WFAttributes FindAttributes(string ID)
        {
            return m_Attributes[ID] as WFAttributes;
        }

        public void RemoveAttributes(string ID)
        {
            m_Attributes.Remove(ID);
        }

        public void AddProcessInstance(IWFProcessInstance Process)
        {
            m_ProcessInstances[Process.ID] = Process;
        }

        /// <summary>
        /// WFActivityInstance.ProcInst reads this when it knows only the process ID; a missing ID
        /// returns null.
        /// </summary>
        public IWFProcessInstance FindProcessInstances(string ID)
        {
            return m_ProcessInstances[ID] as IWFProcessInstance;
        }

        public void RemoveProcessInstances(string ID)
        {
            m_ProcessInstances.Remove(ID);
        }
    }
}
