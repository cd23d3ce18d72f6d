// Stand-in for Unity's player loop: the host drives frames with Step/Run and clears play mode with Reset.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        private static readonly List<Action> s_NextFrame = new List<Action>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly MainThreadContext s_MainThread = new MainThreadContext();
        private static HashSet<(Behaviour, Behaviour)> s_Contacts = new HashSet<(Behaviour, Behaviour)>();
        private static GameObject s_MouseTarget;
        private static bool s_MouseHeld;
        private static int s_BuildDepth;
        private static float s_FixedTime;

        /// Runs one frame: time and input, queued completions, fixed steps, Start, Update,
        /// coroutines, invokes, tweens, LateUpdate, end-of-frame coroutines, pending destroys.
        public static void Step(float deltaTime)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_MainThread);
            try
            {
                Frame(deltaTime);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (Action action in TakeAll(s_NextFrame))
            {
                Guard(action);
            }
            s_MainThread.RunPosted();
            SendMouseEvents();
            while (s_FixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.BeginFixedStep();
                CallAll("FixedUpdate");
                SendContacts();
                Time.EndFixedStep();
            }
            // Start runs here, after the frame's fixed steps, and CallAll only reaches behaviours
            // that have started, so a behaviour woken this frame gets its first FixedUpdate one
            // frame later; Unity calls Start before the first FixedUpdate.
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && !b.m_Started)
                {
                    b.m_Started = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
            CallAll("Update");
            ResumeCoroutines(false);
            RunInvokes();
            DG.Tweening.DOTween.ManualUpdate(deltaTime, deltaTime);
            CallAll("LateUpdate");
            ResumeCoroutines(true);
            // Pending destroys run after the end-of-frame coroutines, so those coroutines still
            // find objects destroyed this frame alive. Unity destroys them before rendering, and
            // so before WaitForEndOfFrame resumes.
            RunDestroys();
            Input.EndFrame();
        }

        /// Unity's main-thread context: an await begun in a frame resumes in a later frame, on the
        /// loop's thread.
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> m_Posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                m_Posted.Enqueue((d, state));
            }

            public void RunPosted()
            {
                for (int n = m_Posted.Count; n > 0 && m_Posted.TryDequeue(out var work); n--)
                {
                    Guard(() => work.callback(work.state));
                }
            }

            public void Clear()
            {
                m_Posted.Clear();
            }
        }

        /// Steps at 60 frames per second for the given time.
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60f));
            for (int i = 0; i < frames; i++)
            {
                Step(1f / 60f);
            }
        }

        /// Leaves play mode and enters it again: every object is destroyed, scenes, registries,
        /// time, input, signals and tweens are cleared, and the static state of the project's
        /// scripts is set back to its start as a domain reload does.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.AllLive())
            {
                if (!go.m_Destroyed && go.transform.parent == null)
                {
                    Guard(() => DestroyNow(go));
                }
            }
            GameObject.ForgetAll();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_NextFrame.Clear();
            s_MainThread.Clear();
            s_Deferred.Clear();
            s_Contacts.Clear();
            s_MouseTarget = null;
            s_MouseHeld = false;
            s_BuildDepth = 0;
            s_FixedTime = 0f;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Debug.isDebugBuild = false;
            Application.Reset();
            AndroidJavaObject.Reset();
            Microphone.Reset();
            Android.Permission.Reset();
            WebCamTexture.Reset();
            AddressableAssets.Addressables.Reset();
            UI.Graphic.Reset();
            Shader.Reset();
            RenderTexture.Reset();
            LayerMask.Reset();
            E7.NotchSolution.NotchSolutionUtility.Reset();
            Supyrb.Signals.Clear();
            DG.Tweening.DOTween.Clear();
            SceneManager.Reset();
            ReloadStatics();
        }

        /// <summary>
        /// Does less than a domain reload. Assemblies that don't reference the engine assembly
        /// directly keep their statics. Statics of a generic type keep their values when it is used
        /// with type arguments other than as a base class. Each static initializer reruns here at
        /// once, rather than at first use, and the types are visited in no set order. So an
        /// initializer that reads another type's statics may see them before or after that type is
        /// reset.
        /// </summary>
        private static void ReloadStatics()
        {
            Assembly engine = typeof(EngineLoop).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == engine || assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(a => a.Name == engine.GetName().Name))
                {
                    continue;
                }
                var types = new HashSet<Type>();
                foreach (Type type in assembly.GetTypes())
                {
                    // GetTypes lists a generic type only as its open definition, which the check
                    // below leaves out, so climbing BaseType is what brings in a closed generic
                    // base, such as one fixed to int, from the same assembly.
                    for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType)
                    {
                        if (!t.ContainsGenericParameters)
                        {
                            types.Add(t);
                        }
                    }
                }
                foreach (Type type in types)
                {
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral)
                        {
                            continue;
                        }
                        // A readonly static can't be cleared this way, so it gets a new value only
                        // if the rerun type initializer assigns one; a readonly dictionary is also
                        // emptied first.
                        if (!f.IsInitOnly)
                        {
                            f.SetValue(null, null);
                        }
                        else if (f.GetValue(null) is IDictionary dictionary)
                        {
                            dictionary.Clear();
                        }
                    }
                    if (type.TypeInitializer != null)
                    {
                        // Reflection never runs a type initializer twice; a call from IL does.
                        var rerun = new DynamicMethod("Reload" + type.Name, null, Type.EmptyTypes, typeof(EngineLoop).Module, true);
                        ILGenerator il = rerun.GetILGenerator();
                        il.Emit(OpCodes.Call, type.TypeInitializer);
                        il.Emit(OpCodes.Ret);
                        rerun.Invoke(null, null);
                    }
                }
            }
        }

        /// Objects made inside build wake (Awake, OnEnable) only when it returns, after the host
        /// has set their fields, as the objects of a loaded scene do.
        public static void Build(Action build)
        {
            s_BuildDepth++;
            try
            {
                build();
            }
            finally
            {
                s_BuildDepth--;
            }
            if (s_BuildDepth == 0)
            {
                foreach (GameObject go in TakeAll(s_Deferred))
                {
                    if (!go.m_Destroyed && go.activeInHierarchy)
                    {
                        Activate(go);
                    }
                }
            }
        }

        /// A prefab: an object kept outside every scene that never wakes; Instantiate copies it.
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject root = null;
            Build(() =>
            {
                root = new GameObject(name);
                root.m_IsAsset = true;
                root.MoveToScene(default);
                build(root);
            });
            return root;
        }

        internal static void NextFrame(Action action)
        {
            s_NextFrame.Add(action);
        }

        internal static void Register(Behaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
        }

        internal static void Wake(Behaviour b)
        {
            if (s_BuildDepth > 0)
            {
                s_Deferred.Add(b.gameObject);
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (s_BuildDepth > 0)
            {
                s_Deferred.Add(go);
                return;
            }
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb)
                    {
                        StopCoroutines(co => co.m_Owner == mb);
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        /// What Unity's input sends: OnMouseDown to the object whose collider a ray from the main
        /// camera through the pointer hits first, when the mouse button or the first touch goes
        /// down; OnMouseDrag to it on each later frame while held; OnMouseUp on release.
        private static void SendMouseEvents()
        {
            bool held = Input.GetMouseButton(0) || Input.touchCount > 0;
            if (held && !s_MouseHeld)
            {
                Vector3 pointer = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
                Camera camera = Camera.main;
                // Only 3D colliders hit from the main camera alone count here, and OnMouseEnter,
                // OnMouseOver, OnMouseExit and OnMouseUpAsButton are never sent. Unity also tests
                // 2D colliders and other cameras, and sends those messages.
                s_MouseTarget = camera != null && Physics.Raycast(camera.ScreenPointToRay(pointer), out RaycastHit hit) ? hit.collider.gameObject : null;
                if (s_MouseTarget != null)
                {
                    s_MouseTarget.SendMessage("OnMouseDown");
                }
            }
            else if (s_MouseHeld && s_MouseTarget != null)
            {
                s_MouseTarget.SendMessage(held ? "OnMouseDrag" : "OnMouseUp");
            }
            s_MouseHeld = held;
        }

        /// What Unity's physics sends after a step: to both of two enabled colliders on active
        /// objects, 3D with 3D or 2D with 2D, one of them a trigger, OnTriggerEnter on the first
        /// step that their world bounds overlap, OnTriggerStay while they do, OnTriggerExit when
        /// they part (with "2D" for 2D colliders), the other collider as the argument.
        private static void SendContacts()
        {
            var shapes = new List<(Behaviour collider, bool trigger, Bounds bounds)>();
            foreach (GameObject go in GameObject.LiveObjects().Where(go => go.activeInHierarchy))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Collider collider && !c.m_Destroyed && collider.enabled && collider.WorldBounds(out Bounds bounds))
                    {
                        shapes.Add((collider, collider.isTrigger, bounds));
                    }
                    else if (c is Collider2D collider2D && !c.m_Destroyed && collider2D.enabled)
                    {
                        shapes.Add((collider2D, collider2D.isTrigger, collider2D.WorldBounds()));
                    }
                }
            }
            var touching = new HashSet<(Behaviour, Behaviour)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    // Overlap is tested on world bounding boxes rather than collider shapes, and
                    // no Rigidbody is needed. Unity sends no trigger messages unless one of the
                    // two colliders has a Rigidbody, and it sends OnCollision messages for two
                    // solid colliders, which are never sent here.
                    if (shapes[i].collider is Collider2D == shapes[j].collider is Collider2D && (shapes[i].trigger || shapes[j].trigger) && shapes[i].bounds.Intersects(shapes[j].bounds))
                    {
                        touching.Add((shapes[i].collider, shapes[j].collider));
                    }
                }
            }
            HashSet<(Behaviour, Behaviour)> before = s_Contacts;
            s_Contacts = touching;
            foreach ((Behaviour a, Behaviour b) in before.Where(pair => !touching.Contains(pair)))
            {
                SendContact(a, b, "OnTriggerExit");
            }
            foreach ((Behaviour a, Behaviour b) in touching)
            {
                SendContact(a, b, before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        private static void SendContact(Behaviour a, Behaviour b, string message)
        {
            if (a != null && b != null)
            {
                message += a is Collider2D ? "2D" : "";
                a.gameObject.SendMessage(message, b);
                b.gameObject.SendMessage(message, a);
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!s_Messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(MessageFlags | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.ContainsGenericParameters);
                }
                s_Messages[key] = method;
            }
            return method;
        }

        private static object Send(Behaviour b, string message)
        {
            MethodInfo method = FindMessage(b.GetType(), message, 0);
            return method == null ? null : Call(b, method, null);
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void CallAll(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && b.m_Started)
                {
                    Send(b, message);
                }
            }
        }

        private static List<T> TakeAll<T>(List<T> list)
        {
            var taken = new List<T>(list);
            list.Clear();
            return taken;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => match(c)).ToArray())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        /// Moves a coroutine on until it yields something to wait for.
        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.m_Stack.Clear();
                }
                if (!more)
                {
                    if (c.m_Stack.Count > 0)
                    {
                        c.m_Stack.Pop();
                    }
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        s_Coroutines.Remove(c);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is Coroutine))
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Waiting = current;
                if (current is WaitForSeconds wait)
                {
                    c.m_WaitUntil = Time.time + wait.m_Seconds;
                }
                return;
            }
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            switch (c.m_Waiting)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= c.m_WaitUntil;
                case Coroutine other:
                    return !endOfFrame && other.m_Done;
                case AsyncOperation operation:
                    return !endOfFrame && operation.isDone;
                default:
                    return !endOfFrame;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && IsReady(c, endOfFrame))
                {
                    Advance(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in s_Invokes.ToArray())
            {
                if (invocation.owner == null)
                {
                    s_Invokes.Remove(invocation);
                    continue;
                }
                if (Time.time < invocation.time || !s_Invokes.Remove(invocation))
                {
                    continue;
                }
                MethodInfo method = FindMessage(invocation.owner.GetType(), invocation.method, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.method + " couldn't be called.");
                    continue;
                }
                Call(invocation.owner, method, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add((obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var pending in s_Destroys.ToArray())
            {
                if (Time.time >= pending.time)
                {
                    s_Destroys.Remove(pending);
                    if (pending.obj)
                    {
                        Guard(() => DestroyNow(pending.obj));
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                    {
                        Deactivate(go);
                    }
                    DestroyHierarchy(go);
                    if (go.transform.m_Parent != null)
                    {
                        go.transform.m_Parent.m_Children.Remove(go.transform);
                    }
                    go.m_Scene.Data?.m_Roots.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        Disable(b);
                        DestroyBehaviour(b);
                    }
                    c.m_Destroyed = true;
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyHierarchy(child.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                if (c is Behaviour b)
                {
                    DestroyBehaviour(b);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            GameObject.Forget(go);
        }

        private static void DestroyBehaviour(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                StopCoroutines(co => co.m_Owner == mb);
                CancelInvokes(mb, null);
            }
            if (b.m_Awoken)
            {
                Send(b, "OnDestroy");
            }
            b.m_Destroyed = true;
            s_Behaviours.Remove(b);
        }
    }
}
