// Stand-in for UnityEngine's built-in components and assets (Camera, SpriteRenderer, TextMesh,
// BoxCollider2D and Physics2D, AudioSource, Canvas, TextAsset, JsonUtility). Nothing is drawn or
// heard: state lives in memory, and AudioSource prints what plays.
using System;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Nothing is heard: each call only writes the source's name, the clip's name and the loop
        /// flag to the console, where Unity starts playback.
        /// </summary>
        public void Play()
        {
            Console.WriteLine($"[sound] {name} plays {(clip == null ? "nothing" : clip.name)}{(loop ? " (loop)" : string.Empty)}");
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Empty, so no layout is rebuilt; Unity updates every canvas here.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    /// <summary>Orthographic: the screen is Screen.width x Screen.height pixels over 2 x orthographicSize world units high.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Host.ActiveObjects().FirstOrDefault(x => x.tag == "MainCamera")?.GetComponent<Camera>();

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset = Vector2.zero;

        public Vector3 Center => transform.TransformPoint(offset);

        internal bool Contains(Vector2 point)
        {
            var scale = transform.lossyScale;
            var c = Center;
            return Math.Abs(point.x - c.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(point.y - c.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the active collider under the point, nearest to the camera.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction argument is ignored and only BoxCollider2D boxes are tested, without
            // rotation; Unity casts along the direction and tests every 2D collider shape.
            var hit = Host.ActiveObjects().SelectMany(x => x.Components).OfType<BoxCollider2D>()
                .Where(x => x.enabled && x.Contains(origin)).OrderBy(x => x.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
