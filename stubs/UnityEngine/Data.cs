// Stand-in for the Unity engine: saved data (PlayerPrefs, in one JSON file whose path the host
// sets), JsonUtility (handed on to Newtonsoft.Json), Debug.Log, WaitForSeconds and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string> ();

        internal static void Open (string file)
        {
            path = file;
            values = File.Exists (file) ? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();
        }

        public static string GetString (string key, string defaultValue = "") => values.TryGetValue (key, out var value) ? value : defaultValue;

        public static void SetString (string key, string value) => values [key] = value;

        public static void Save () => File.WriteAllText (path, JsonConvert.SerializeObject (values));
    }

    public static class JsonUtility
    {
        // Public fields; field initializers stay for the keys that the text lacks.
        public static T FromJson<T> (string json) => JsonConvert.DeserializeObject<T> (json);

        public static string ToJson (object obj) => JsonConvert.SerializeObject (obj);
    }

    public static class Debug
    {
        // The host reads and clears Engine.Log.
        public static void Log (object message) => Engine.Log.Add (message?.ToString ());
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds (float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent (Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute (string header)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute (float min, float max)
        {
        }
    }
}
