// Stand-in for the Unity engine's Object, GameObject and Component: enough for the scripts to run outside the engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj)
        {
            foreach (Component component in ((GameObject)obj).components)
            {
                SendMessage(component, "OnDisable");
                MonoBehaviour.StopRoutines(component);
            }
        }

        // Nothing is loaded or unloaded here, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Calls a message method such as Start by its name, private or not, as the engine does.
        internal static void SendMessage(Object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, null);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            SendMessage(component, "Start");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }
}
