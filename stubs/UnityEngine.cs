// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): a plain scene of
// named objects and their scripts, holding only the members that the scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>A game object leaves the scene with its children.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                SceneManager.GetActiveScene().roots.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        /// <summary>A new object stands at the root of the active scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            SceneManager.GetActiveScene().roots.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Looks at this object first, then at its children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Calls the method of that name, public or private, on each script of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(script, null);
            }
        }

        /// <summary>The first active object of that name in the scene, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in SceneManager.GetActiveScene().roots)
            {
                GameObject found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject obj, string name)
        {
            if (!obj.activeSelf) return null;
            if (obj.name == name) return obj;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject found = FindIn(obj.transform.GetChild(i).gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        /// <summary>Moves the object under a new parent, or to the scene's root when it is null.</summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else SceneManager.GetActiveScene().roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else SceneManager.GetActiveScene().roots.Add(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>A whole number from min up to max, max left out.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        /// <summary>The mouse buttons that went down in this frame; the host fills it and clears it after the frame.</summary>
        public static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    /// <summary>A blank placeholder for a picture.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>The script on a button object; its label is a child TextMeshProUGUI.</summary>
    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        static Scene activeScene = new Scene();

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>There are no scene files here: loading starts an empty scene, which the host then builds.</summary>
        public static void LoadScene(string sceneName)
        {
            activeScene = new Scene();
        }
    }
}
