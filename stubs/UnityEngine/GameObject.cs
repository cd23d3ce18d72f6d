// Stand-in for UnityEngine.GameObject: active state, components, tags, layers, scenes, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> s_Live = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal Scene m_Scene;
        private Transform m_Transform;

        /// <summary>
        /// Any string is taken as a tag here. Unity throws when the tag is not defined in its tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            s_Live.Add(this);
            m_Scene = SceneManager.SceneForNewObjects;
            m_Scene.Data?.m_Roots.Add(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return s_Live.Where(g => !g.m_Destroyed && !g.m_IsAsset && g.m_Scene.IsValid()).ToArray();
        }

        internal static GameObject[] AllLive()
        {
            return s_Live.ToArray();
        }

        internal static void ForgetAll()
        {
            s_Live.Clear();
        }

        internal static void Forget(GameObject go)
        {
            s_Live.Remove(go);
        }

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform parent = m_Transform.parent;
                return parent == null ? !m_IsAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => m_Transform.root.gameObject.m_Scene;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                EngineLoop.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                EngineLoop.Deactivate(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal void MoveToScene(Scene target)
        {
            m_Scene.Data?.m_Roots.Remove(this);
            m_Scene = target;
            target.Data?.m_Roots.Add(this);
        }

        internal void ReplaceTransform(Transform newTransform)
        {
            newTransform.m_GameObject = this;
            newTransform.CopyLocal(m_Transform);
            Transform parent = m_Transform.parent;
            int index = parent != null ? m_Transform.GetSiblingIndex() : 0;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_Parent = newTransform;
                newTransform.m_Children.Add(child);
            }
            m_Transform.m_Children.Clear();
            if (parent != null)
            {
                parent.m_Children[index] = newTransform;
                newTransform.m_Parent = parent;
            }
            m_Components[0] = newTransform;
            m_Transform = newTransform;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (componentType == typeof(RectTransform) && m_Transform is RectTransform)
            {
                return m_Transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            Component component = CreateComponent(componentType);
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                EngineLoop.Wake(behaviour);
            }
            return component;
        }

        internal Component CreateComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                var rect = new RectTransform();
                ReplaceTransform(rect);
                return rect;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            FillSerializedDefaults(component, componentType, 0);
            m_Components.Add(component);
            if (component is Behaviour behaviour)
            {
                EngineLoop.Register(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_Transform.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_Transform.GetComponentsInChildren<T>(includeInactive);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in LiveObjects())
            {
                if (go.activeInHierarchy && go.name == path[path.Length - 1] && MatchesPath(go.transform, path))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (path[i].Length == 0 && i == 0)
                {
                    return t == null;
                }
                if (t == null || t.name != path[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined just finds no match here and gives null. Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }

        /// Calls the method of that name on every script of this object, as the host sends what
        /// physics or animation would.
        public void SendMessage(string methodName, object value = null)
        {
            // When no script has the method, nothing happens here. Unity by default requires a
            // receiver and logs an error. This stub also takes no SendMessageOptions.
            foreach (Component c in m_Components.ToArray())
            {
                MethodInfo method = c is MonoBehaviour && !c.m_Destroyed ? EngineLoop.FindMessage(c.GetType(), methodName, value == null ? 0 : 1) : null;
                if (method != null)
                {
                    EngineLoop.Call(c, method, value == null ? null : new[] { value });
                }
            }
        }
    }
}
