// Stand-ins for Unity's time, settings, assets, sound, camera, input and renderers: Time,
// PlayerPrefs, Resources, AudioClip, AudioSource, Camera, Input, MeshRenderer, Material.
// There is no sound device: AudioSource.Play records what was heard in AudioSource.played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object a) ? a as T : null;

        /// <summary>The host registers an asset under a path.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every source played, in order, for the host to read.</summary>
        public static readonly List<AudioSource> played = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1;

        public void Play() => played.Add(this);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * pixelWidth / pixelHeight;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * w, c.y + (p.y / pixelHeight * 2 - 1) * h, c.z + p.z);
        }
    }

    public static class Input
    {
        /// <summary>Set by the host before a click.</summary>
        public static Vector3 mousePosition;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();

        internal override void OnCloned() => material = new Material { color = material.color };
    }
}
