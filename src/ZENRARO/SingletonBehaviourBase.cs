/*
 * Keeps one static instance per T, taken in Awake from this GameObject's component of type T. Each
 * later Awake overwrites it, and Instance stays null until the first Awake.
 */
using UnityEngine;

namespace ZENRARO
{
    public abstract class SingletonBehaviourBase<T> : MonoBehaviour where T : class // 约束类型
    {
        private static T _current = null;

        public static T Instance
        {
            get { return _current; }
        }

        protected virtual void Awake()
        {
            _current = GetComponent<T>();
        }
    }
}
