// Stand-in for the Unity engine: not the engine, no physics and no rendering. It holds what the scripts call and
// what a host needs to drive them as Unity would. What the engine would play or show writes one line on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine.EventSystems { }

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class GraphicsBuffer { }

    public class WaitForEndOfFrame { }

    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.components.Clear();
            foreach (var component in original.components)
                copy.Add(component.Copy());
            return copy;
        }

        /// <summary>
        /// This only logs: the object stays in the scene list and keeps its components, unlike
        /// Unity, which removes it after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) => Debug.Log($"Destroy {obj.name} after {t} s");

        public static void DontDestroyOnLoad(Object target) => Debug.Log($"DontDestroyOnLoad {target.name}");

        public static T FindObjectOfType<T>() => GameObject.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    // Each new object joins the one scene.
    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new();
        internal readonly List<Component> components = new();
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws for
        /// a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component => (T)Add(Activator.CreateInstance<T>());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, public or private, on each component, as the engine sends its messages.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is skipped silently here, while Unity's default
            // SendMessage reports an error when there is no receiver.
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag => gameObject.tag;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        static readonly List<IEnumerator> coroutines = new();

        // Runs the routine to its first yield; EndOfFrame, the end of a frame for the host to call, resumes each once.
        public void StartCoroutine(IEnumerator routine)
        {
            // Every kept routine resumes on each EndOfFrame call, whatever it yielded, unlike
            // Unity, which waits on the yielded instruction.
            if (routine.MoveNext())
                coroutines.Add(routine);
        }

        public static void EndOfFrame()
        {
            foreach (var routine in coroutines.ToList())
                if (!routine.MoveNext())
                    coroutines.Remove(routine);
        }
    }

    public class Collider : Component
    {
        public Bounds bounds;

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 min = bounds.center + bounds.size * -0.5f, max = bounds.center + bounds.size * 0.5f;
            return new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
        }
    }

    public record struct Bounds(Vector3 center, Vector3 size);

    public record struct ContactPoint(Vector3 point, Collider otherCollider);

    public record Collision(Collider collider, params ContactPoint[] contacts);

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new();
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class Camera : Component
    {
        public RenderTexture targetTexture;

        public static Camera main => GameObject.scene.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    // Loads what the host put under a path, or null.
    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new();

        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        public static int touchCount;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) => Debug.Log($"GUI.Box {position} {text}");

        public static void DrawTexture(Rect position, Texture image) => Debug.Log($"GUI.DrawTexture {position} {image.width}x{image.height}");
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp) => Debug.Log($"ReleaseTemporary {temp.width}x{temp.height}");

        public void Release() => Debug.Log($"Release {width}x{height}");
    }

    public static class Graphics
    {
        /// <summary>
        /// This only logs; no pixels are copied into dest, unlike Unity's Blit.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) => Debug.Log($"Graphics.Blit {source.width}x{source.height}");
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Debug.Log($"Play {clip.name} at {position}, volume {volume}");
    }
}
