// Stand-in for the Unity engine's objects and scene, not the engine: a destroyed object compares
// equal to null, and the GameObjects created so far are the scene that FindObjectsOfType searches.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private bool _destroyed;

        public string name { get; set; }

        /// <summary>
        /// This stub destroys at once, clearing the flag read by the bool operator and removing a
        /// GameObject from the searched scene, unlike Unity, which defers destruction until after
        /// the current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj._destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.scene.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    component._destroyed = true;
                }
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(gameObject => gameObject.activeSelf)
                .SelectMany(gameObject => gameObject.components).OfType<T>().Where(obj => obj).ToArray();
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            {
                return !x && !y;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
    }

    public class ReflectionProbe : Behaviour
    {
    }

    /// <summary>
    /// Here a Texture2D is built with no size, unlike Unity, whose constructors all take a width
    /// and height.
    /// </summary>
    public class Texture2D : Object
    {
    }

    public class Cubemap : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
    }

    public class Flare : Object
    {
    }
}
