// A plain stand-in for Unity, the engine that hosts the game's scripts. It holds only the members
// that the game, its start and its tests call, and Scene: the part that Unity does from a scene
// file (making the objects, filling their serialized references, sending Awake, Start, Update).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference tests false here, unlike Unity, where a destroyed object also
        /// tests false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null);
        }
    }

    public class GameObject : Object
    {
        public GameObject parent;

        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Scene.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public GameObject gameObject => this;

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// No Awake or OnEnable is sent here, unlike Unity, which sends them at once when the
        /// component is added to an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity, which by default skips inactive
        /// children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault() ?? Scene.Objects.Where(o => o.parent == this)
                .Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Writes like Log, unlike Unity, which marks the message as an error.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        /// <summary>
        /// Read live at each call, unlike Unity, where it holds the frame's start time.
        /// </summary>
        public static float time => (float) Clock.Elapsed.TotalSeconds;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color black => new Color(0f, 0f, 0f, 1f);

        /// <summary>
        /// Prints whole numbers plainly, as in "RGBA(1, 1, 1, 1)", unlike Unity, which prints three
        /// decimals.
        /// </summary>
        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    /// <summary>
    /// Holds none of Unity's members, such as Range.
    /// </summary>
    public static class Random
    {
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Always gives a new object named after the path, unlike Unity, which gives null when
        /// nothing is found there.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T {name = path};
        }
    }

    public static class Scene
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Makes a GameObject with T and fills each null serialized reference of T with a new
        /// child named after its field, as a scene file would. Lists stay as they are declared.
        /// </summary>
        public static T Create<T>(string name, GameObject parent) where T : Component
        {
            return (T) Create(typeof(T), name, parent);
        }

        private static Component Create(Type type, string name, GameObject parent)
        {
            var gameObject = new GameObject(name) {parent = parent};
            var component = gameObject.AddComponent(type);
            if (component is UI.Button)
            {
                gameObject.AddComponent<UI.Text>();
            }

            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) != null ||
                        !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }

                    if (field.FieldType == typeof(GameObject))
                    {
                        field.SetValue(component, new GameObject(field.Name) {parent = gameObject});
                    }
                    else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    {
                        field.SetValue(component, Create(field.FieldType, field.Name, gameObject));
                    }
                }
            }

            return component;
        }

        /// <summary>
        /// Calls the method on every enabled behaviour whose object is active in the hierarchy.
        /// </summary>
        public static void Send(string method)
        {
            foreach (var behaviour in Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.GetType().GetMethod(method, Members, Type.EmptyTypes)
                        ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
        }

        /// <summary>
        /// Reads a serialized field, as the scene file's editor does.
        /// </summary>
        public static T Get<T>(object target, string field)
        {
            return (T) Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        private static FieldInfo Field(object target, string name)
        {
            var t = target.GetType();
            while (t.GetField(name, Members | BindingFlags.DeclaredOnly) == null)
            {
                t = t.BaseType;
            }

            return t.GetField(name, Members | BindingFlags.DeclaredOnly);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var listener in _listeners.ToList())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        public Color color = Color.white;

        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
