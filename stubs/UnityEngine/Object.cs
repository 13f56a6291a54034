// Stands in for the Unity engine (not Unity itself): Object, GameObject, Component, MonoBehaviour and
// coroutines, as Unity documents them, with only the members the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here, since a Component passed as original fails
            // this cast. Unity instead clones that component's whole GameObject and returns the
            // copy of the component.
            GameObject copy = ((GameObject)(Object)original).copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
            {
                copy.notify(true);
            }
            return (T)(Object)copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public string tag { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                notify(value);
            }
        }

        // Awake (once) and OnEnable, or OnDisable, for this object and the children that follow its state.
        internal void notify(bool enabled)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (enabled)
                {
                    behaviour.enable();
                }
                else
                {
                    behaviour.disable();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.notify(enabled);
                }
            }
        }

        internal GameObject copy(Transform parent)
        {
            GameObject clone = new GameObject(name) { active = active, tag = tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                clone.components.Add(component.copy(clone));
            }
            foreach (Transform child in transform)
            {
                child.gameObject.copy(clone.transform);
            }
            return clone;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)add(typeof(T));
        }

        private Component add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    add(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            T component = GetComponent<T>();
            return component != null || transform.parent == null ? component : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        private void collect<T>(List<T> found)
        {
            if (activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform)
                {
                    child.gameObject.collect(found);
                }
            }
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal Component copy(GameObject owner)
        {
            // MemberwiseClone copies fields shallowly, so a clone's references to other objects in
            // the copied hierarchy still point at the originals. Unity remaps such references to
            // their clones.
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            return clone;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void enable()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.call(this, "Awake");
            }
            Engine.call(this, "OnEnable");
        }

        internal void disable()
        {
            Engine.call(this, "OnDisable");
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal int frame;
        internal float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool waitsForFixedUpdate
        {
            get { return routine.Current is WaitForFixedUpdate; }
        }

        // Runs to the next yield and notes what it waits for: the frame it yielded in, and the time a WaitForSeconds ends.
        internal void resume()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            frame = Engine.frame;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            until = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
