// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game's scripts call. Engine.cs runs them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        /// <summary>
        /// Empty in this stub, which has no scene loading, while Unity keeps the object alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Clones a GameObject with copies of its components' fields, placed at position. The copy
        /// has no parent, so a prefab kept under an inactive object comes out active.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only the given object's own components are copied, not its children. The copies are
            // shallow, so fields that point at other parts of the prefab still point at the
            // original, unlike Unity, which copies the whole hierarchy and remaps such references
            // to the clone.
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                // Each copy registers as soon as it is attached, so after Load a copy's Awake can
                // run before its later siblings exist, unlike Unity, which creates all components
                // before any Awake.
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active = value;
        }

        /// <summary>
        /// Only an exact name matches here, while Unity also takes a path with "/".
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return Components.OfType<T>()
                .Concat(transform.Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        /// <summary>
        /// Calls the method of that name, with value when it takes one argument, on every
        /// MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            var received = false;
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToArray())
            {
                var method = behaviour.GetType().GetMethods(Engine.Members)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    received = true;
                    Engine.Call(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            Engine.Register(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        /// <summary>
        /// A plain field here: moving a transform does not move its children, unlike Unity, where a
        /// child's world position follows its parent.
        /// </summary>
        public Vector3 position;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.Children.Remove(this);
                _parent = value;
                if (value != null) value.Children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// The coroutine starts here even on an inactive object, where Unity refuses and logs an
        /// error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Wait;
        internal float Until;
        internal int Frame;
        internal bool Done;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }
}
