// Stand-in for the Unity engine's player loop. Not part of Unity's API: it is the host's side,
// which the start drives. The scene is built first; Load runs Awake on each component in creation
// order; each Frame then runs Start before a component's first Update, Update on enabled
// components of active objects, resumes coroutines (WaitForSeconds on scaled time, so a time scale
// of 0 holds them) and ends with the delayed Destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly List<Touch> Touches = new List<Touch>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Object>> Doomed = new List<KeyValuePair<float, Object>>();
        private static readonly List<Action> Later = new List<Action>();
        private static int _frame;
        private static bool _loaded;

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool Quit { get; internal set; }

        /// <summary>Clears the scene and the clocks, and names the data folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            Objects.Clear();
            Components.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            Later.Clear();
            Keys.Clear();
            Touches.Clear();
            _frame = 0;
            _loaded = false;
            Quit = false;
            Time.timeScale = 1;
            Time.time = 0;
            Time.deltaTime = 0;
            Application.persistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        /// <summary>Ends the building of the scene: Awake runs on each component, in creation order.</summary>
        public static void Load()
        {
            _loaded = true;
            // Awake runs here on every MonoBehaviour, even on inactive objects, unlike Unity,
            // which waits until an object is first active before it calls Awake.
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToArray())
            {
                Awake(behaviour);
            }
        }

        public static void PressKey(KeyCode key)
        {
            Keys.Add(key);
        }

        public static void Tap(Vector2 position)
        {
            Touches.Add(new Touch { phase = TouchPhase.Began, position = position });
        }

        /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
        public static void Frame(float seconds)
        {
            _frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var source in Components.OfType<AudioSource>())
            {
                source.Advance(seconds);
            }
            var later = Later.ToArray();
            Later.Clear();
            foreach (var action in later)
            {
                action();
            }

            // Only Awake, Start and Update are ever called by this loop, so no OnEnable,
            // OnDisable, LateUpdate or OnDestroy runs, all of which Unity calls.
            var behaviours = Components.OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(Live))
            {
                Awake(behaviour);
                if (behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    var routine = Call(behaviour, Method(behaviour, "Start"), null) as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            foreach (var behaviour in behaviours.Where(b => Live(b) && b.enabled))
            {
                Call(behaviour, Method(behaviour, "Update"), null);
            }
            Resume(false);
            Resume(true);

            Keys.Clear();
            Touches.Clear();
            foreach (var doomed in Doomed.Where(d => d.Key <= Time.time).ToArray())
            {
                Doomed.Remove(doomed);
                DestroyNow(doomed.Value);
            }
        }

        /// <summary>Runs action at the start of the next frame.</summary>
        internal static void Invoke(Action action)
        {
            Later.Add(action);
        }

        internal static void Register(Component component)
        {
            Components.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.awoken = behaviour.started = false;
                if (_loaded && Live(behaviour))
                {
                    Awake(behaviour);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Destroy(Object obj, float t)
        {
            Doomed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception: " + e.InnerException);
                return null;
            }
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        private static MethodInfo Method(object target, string name)
        {
            return target.GetType().GetMethod(name, Members, null, Type.EmptyTypes, null);
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, Method(behaviour, "Awake"), null);
            }
        }

        private static void Resume(bool endOfFrame)
        {
            var count = Coroutines.Count;
            for (var i = 0; i < count; i++)
            {
                var c = Coroutines[i];
                // A coroutine ends here only when its owner is destroyed, unlike Unity, which also
                // stops an object's coroutines when the object is deactivated.
                if (c.Owner.destroyed)
                {
                    c.Done = true;
                }
                if (!c.Done && (c.Wait is WaitForEndOfFrame) == endOfFrame && Ready(c))
                {
                    Step(c);
                }
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        private static bool Ready(Coroutine c)
        {
            if (c.Wait is WaitForEndOfFrame)
            {
                return true;
            }
            var inner = c.Wait as Coroutine;
            if (inner != null)
            {
                return inner.Done;
            }
            return c.Frame < _frame && (!(c.Wait is WaitForSeconds) || Time.time >= c.Until);
        }

        private static void Step(Coroutine c)
        {
            c.Frame = _frame;
            try
            {
                if (c.Routine.MoveNext())
                {
                    c.Wait = c.Routine.Current;
                    var wait = c.Wait as WaitForSeconds;
                    if (wait != null)
                    {
                        c.Until = Time.time + wait.Seconds;
                    }
                }
                else
                {
                    c.Done = true;
                }
            }
            catch (Exception e)
            {
                c.Done = true;
                Debug.Log("Exception: " + e);
            }
        }

        private static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            var gameObject = obj as GameObject;
            if (gameObject == null)
            {
                Components.Remove((Component)obj);
                return;
            }
            Objects.Remove(gameObject);
            gameObject.transform.parent = null;
            foreach (var component in gameObject.Components)
            {
                component.destroyed = true;
                Components.Remove(component);
            }
            foreach (var child in gameObject.transform.Children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
        }
    }
}
