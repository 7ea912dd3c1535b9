// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, run by the host in example/.
// This file: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform) and coroutines. Engine.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null and is false.</summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Copies a GameObject (or a component's GameObject) with its children; see Engine.Clone.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Engine.Clone(original, true, position, rotation);

        /// <summary>Removes obj at the end of the frame (or once t seconds of game time have passed).</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, asset, dormant;

        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            dormant = Engine.building;
            transform = new RectTransform { gameObject = this };
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t is not null; t = t.parentTransform)
                    if (!t.gameObject.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Sync(this, true);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = Engine.Attach(this, type);
            Engine.Sync(this, false);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A component that can be enabled; the engine sends it Unity's messages.</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, onEnabled, started;   // Awake called; OnEnable called (and no OnDisable since); Start called
        Engine.Messages messages;
        internal Engine.Messages Messages => messages ??= Engine.MessagesOf(GetType());

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject is not null) Engine.Sync(gameObject, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.FindMethod(GetType(), methodName, Type.EmptyTypes);
            if (method is null) { Debug.LogError("Coroutine '" + methodName + "' not found on " + GetType().Name); return null; }
            return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        /// <summary>Stops the coroutines started with StartCoroutine(methodName), as Unity does.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in routines.ToArray()) if (c.methodName == methodName) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToArray()) c.Stop();
        }
    }

    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once this much game time has passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: stepped by the engine each frame after Update.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        int resumeFrame;
        double resumeTime;
        Coroutine waitFor, waiter;   // the coroutine this one waits for / the one waiting for this one

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
        }

        internal bool Ready => !done && Engine.frame >= resumeFrame && Engine.time + 1e-5 >= resumeTime
                               && (waitFor is null || waitFor.done);

        /// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); more = false; }
            if (!more || done)
            {
                Stop();
                // a parent waiting on this one goes on in the same frame, as in Unity
                if (!more && waiter is not null && waiter.waitFor == this && !waiter.done) waiter.Step();
                return;
            }
            resumeFrame = Engine.frame + 1;
            resumeTime = 0;
            waitFor = null;
            switch (routine.Current)
            {
                case WaitForSeconds w: resumeTime = Engine.time + w.seconds; break;
                case Coroutine c: waitFor = c; break;
                case IEnumerator e: waitFor = owner.StartCoroutine(e); break;
            }
            if (waitFor is not null) waitFor.waiter = this;
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }

    /// <summary>Position, rotation and scale, and the parent/child hierarchy. World values ignore parent scale.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value
                : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }
        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = worldPosition; rotation = worldRotation; }
            Engine.Sync(gameObject, true);
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>Every GameObject's transform. anchoredPosition is the local x/y (centre anchors and pivot).</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
