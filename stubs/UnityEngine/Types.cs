// Stand-in for the Unity engine, not Unity's code: values, small components and services that the
// game's scripts in src/ call. The speaker and the browser are lines on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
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
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these four keys exist, so any other Unity key name fails to parse.
        /// </summary>
        W,
        S,
        UpArrow,
        DownArrow
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// volumeScale is ignored, whereas Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any name is kept and read back, whereas Unity's Animator warns about and ignores
        /// parameters its controller does not define.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.GetValueOrDefault(name);
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Input
    {
        /// <summary>
        /// True in the frame after the host released the key.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return Host.Released.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Where Unity's Linux player keeps a game's files; PERSISTENT_DATA_PATH points it
        /// elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/DefaultCompany/Runner");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("url: " + url);
        }
    }

    public static class Screen
    {
        // There is no window to resize.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // Public properties are written too, whereas Unity's JsonUtility writes only
            // serialized fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.Assets.TryGetValue(path, out Object[] assets) ? assets[0] : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Host.Assets.TryGetValue(path, out Object[] assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }
}
