/*
 * Lets Unity save and restore a Dictionary: before serialization every pair is copied into two
 * parallel lists, with each key at the same index as its value, and after deserialization the
 * dictionary is rebuilt from those lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SerializableCollections
{
    [Serializable]
    public class SerializedDictionary<K, V> : Dictionary<K, V>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<K> m_Keys = new List<K>();
        [SerializeField]
        private List<V> m_Values = new List<V>();
        #region ISerializationCallbackReceiver implementation
        public void OnBeforeSerialize()
        {
            m_Keys.Clear();
            m_Values.Clear();
            using (var e = base.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    var kvp = e.Current;
                    m_Keys.Add(kvp.Key);
                    m_Values.Add(kvp.Value);
                }
            }
        }

        /// <summary>
        /// Keys and values are paired by index. A duplicate key makes base.Add throw. A values list
        /// shorter than the keys list throws when its end is passed.
        /// </summary>
        public void OnAfterDeserialize()
        {
            // Entries from an earlier deserialization are dropped, so the lists are the whole
            // content.
            base.Clear();
            for (int i = 0; i < m_Keys.Count; i++)
            {
                base.Add(m_Keys[i], m_Values[i]);
            }

            // Emptying the lists keeps the pairs only in the dictionary itself until the next
            // OnBeforeSerialize refills them.
            m_Keys.Clear();
            m_Values.Clear();
        }

        #endregion
    }
}
