// Stand-in for RotaryHeart's SerializableDictionaryBase: a dictionary whose entries live in two serialised lists, so a copy or JSON carries them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [Serializable]
    public class SerializableDictionaryBase<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        /// <summary>
        /// Only a getter here, whereas RotaryHeart's dictionary also lets the indexer set a value.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                int index = IndexOf(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary.");
                }
                return _values[index];
            }
        }

        private int IndexOf(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            return _keys.IndexOf(key);
        }

        public void Add(TKey key, TValue value)
        {
            if (IndexOf(key) >= 0)
            {
                throw new ArgumentException("An item with the same key has already been added. Key: " + key);
            }
            _keys.Add(key);
            _values.Add(value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(_keys[i], i < _values.Count ? _values[i] : default);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
