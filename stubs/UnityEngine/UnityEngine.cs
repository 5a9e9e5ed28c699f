// Stand-in for the Unity engine (the host that runs the plugin), not Unity itself: only the
// members that the plugin, its example and its tests call, so that the plugin's code runs here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// The player this runs on; starts as the iPhone player, and a caller may set another.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The base class of components; empty here.
    /// </summary>
    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        // The scene: every GameObject made so far.
        private static readonly List<GameObject> scene = new List<GameObject>();

        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public string name { get; set; }

        /// <summary>
        /// Makes the object and puts it into the scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        /// <summary>
        /// The first object in the scene with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return scene.Find(go => go.name == name);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The first component of type T, or null when the object has none.
        /// </summary>
        public T GetComponent<T>() where T : MonoBehaviour
        {
            foreach(MonoBehaviour component in components) {
                if(component is T found) {
                    return found;
                }
            }
            return null;
        }
    }
}
