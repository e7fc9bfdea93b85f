/*
 * Recycles prefab instances: GetObject reuses an idle instance under the given parent or
 * instantiates one, AddObject deactivates an instance and parks it under the container, Clean
 * trims idle instances to a threshold and Clear destroys them all. Only idle objects are tracked.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Common
{
    public class InstantiableObjectPool<T> where T : Component
    {
        private readonly HashSet<T> m_ObjectPool;

        private readonly T m_ObjectPrefab;

        private readonly Transform m_PoolContainer;

        private readonly int m_CleaningThreshold;

        public InstantiableObjectPool(T objectPrefab, Transform poolContainer, int cleaningThreshold = 5)
        {
            m_ObjectPool = new HashSet<T>();
            m_ObjectPrefab = objectPrefab;
            m_PoolContainer = poolContainer;
            // A threshold of zero or less becomes 1, so Clean never trims below one idle object.
            m_CleaningThreshold = cleaningThreshold <= 0 ? 1 : cleaningThreshold;
        }

        public T GetObject(Transform parent)
        {
            T poolObject;
            if (m_ObjectPool.Count == 0)
            {
                poolObject = Object.Instantiate(m_ObjectPrefab, parent, false);
            }
            else
            {
                // HashSet order is unspecified, so whichever idle instance comes first is reused.
                poolObject = m_ObjectPool.First();
                poolObject.transform.SetParent(parent, false);
                poolObject.gameObject.Activate();

                m_ObjectPool.Remove(poolObject);
            }

            return poolObject;
        }

        public void AddObject(T availableObject)
        {
            // Being a set, returning the same object twice stores it once.
            m_ObjectPool.Add(availableObject);

            availableObject.gameObject.Deactivate();
            availableObject.transform.SetParent(m_PoolContainer, false);
        }

        public void Clean()
        {
            if (m_ObjectPool.Count > m_CleaningThreshold)
            {
                // Removes Count minus threshold objects, e.g. 8 idle with threshold 5 destroys 3,
                // leaving 5.
                for (int i = m_ObjectPool.Count - m_CleaningThreshold; i > 0; i--)
                {
                    var pooledObject = m_ObjectPool.First();
                    m_ObjectPool.Remove(pooledObject);
                    pooledObject.DestroyGameObject();
                }
            }
        }

        public void Clear()
        {
            foreach (var pooledObject in m_ObjectPool)
            {
                pooledObject.DestroyGameObject();
            }

            m_ObjectPool.Clear();
        }
    }
}
