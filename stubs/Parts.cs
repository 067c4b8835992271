// Stand-in for the Unity engine's components and services (UnityEngine.dll): camera, text, sprite,
// sound, PlayerPrefs and Resources, with only the members that the game's scripts and the example
// call. The sound device prints what it plays.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            // Returns whichever Camera FindObjectOfType finds, with no tag check, while Unity's
            // Camera.main gives the first enabled camera tagged MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public FontStyle fontStyle;
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path (with any extension) beside the program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
                return null;
            // Always builds a TextAsset, so any T that a TextAsset can't be cast to throws
            // InvalidCastException here, whereas Unity loads assets of that type.
            return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(files[0]) };
        }
    }

    /// <summary>
    /// Kept in a plain key=value file (Host.prefsFile), written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(Host.prefsFile))
                foreach (string line in File.ReadAllLines(Host.prefsFile))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        prefs[line.Substring(0, split)] = line.Substring(split + 1);
                }
            return prefs;
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        static void Write(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.prefsFile)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in prefs)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(Host.prefsFile, lines);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return float.Parse(GetString(key, defaultValue.ToString("R", System.Globalization.CultureInfo.InvariantCulture)),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            Write(new Dictionary<string, string>());
        }

        /// <summary>
        /// Every change is already on disk.
        /// </summary>
        public static void Save()
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get { return FindObjectOfType<EventSystem>(); }
        }

        /// <summary>
        /// Each active object with a RectTransform whose rectangle holds the pointer's position.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits come in Host.objects order and are not sorted, unlike Unity's RaycastAll, which
            // sorts them by raycaster and depth.
            foreach (GameObject go in Host.objects)
            {
                RectTransform rect = go.transform as RectTransform;
                if ((object)rect == null || !go.activeInHierarchy)
                    continue;
                Vector3 center = rect.position;
                if (Mathf.Abs(eventData.position.x - center.x) * 2 < rect.sizeDelta.x
                    && Mathf.Abs(eventData.position.y - center.y) * 2 < rect.sizeDelta.y)
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The event system argument is ignored here, while Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
