// Stand-in for Unity's smaller engine modules (Time, Debug, Input, Resources, sprites, animation,
// camera, audio, text): each keeps or computes only what the scripts ask of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float time;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>The device: the example or a test presses a key, or a named button, for the next frame.</summary>
    public static class Input
    {
        static bool down;
        static string button;
        public static bool anyKeyDown => down;
        public static bool GetButtonDown(string buttonName) => down && button == buttonName;
        public static void Press(string buttonName = null) { down = true; button = buttonName; }
        internal static void Release() => down = false;
    }

    /// <summary>Reads the Resources folder beside the build: a .png is a Sprite, a .wav an AudioClip, named after the file.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(o => o.name == Path.GetFileName(path));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Read).OfType<T>().ToArray() : new T[0];
        }

        static Object Read(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".png":
                    return new Sprite { name = name };
                case ".wav":
                    byte[] wave = File.ReadAllBytes(file);
                    return new AudioClip { name = name, length = (wave.Length - 44f) / BitConverter.ToInt32(wave, 28) };
            }
            return null;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component { }

    public class Animator : Behaviour
    {
        string state;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) => state = stateName;
        public void SetBool(string boolName, bool value) => bools[boolName] = value;
        public bool GetBool(string boolName) => bools.TryGetValue(boolName, out bool value) && value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string stateName) => stateName == state;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => FindObjectsOfType<Camera>(false).FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public class AudioClip : Object
    {
        internal float length;
    }

    /// <summary>Plays nothing aloud: isPlaying holds for the clip's length in simulated time.</summary>
    public class AudioSource : Behaviour
    {
        float end;
        public AudioClip clip;
        public bool isPlaying => Time.time < end;
        public void Play() => end = Time.time + clip.length;
        public void PlayOneShot(AudioClip oneShot) => end = Math.Max(end, Time.time + oneShot.length);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        /// <summary>Scenes are not written here: loading one destroys every object and leaves the scene empty, with its build index.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.world.ToList().ForEach(Object.Destroy);
            active = new Scene { buildIndex = sceneBuildIndex };
        }
    }
}
