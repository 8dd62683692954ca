// Stand-in for the game engine (not available on these machines): time, random numbers, logging,
// saved preferences, JSON, the platform and the Java bridge to the Android side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always one sixtieth of a second in this stub; Unity reports the measured time the last
        /// frame took.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return (float)World.time; } }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // maxInclusive is never returned here, because NextDouble stays below 1; Unity's float
            // Range can return it.
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message)
        {
            Host.Errors.Add(message?.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in a JSON file: PLAYERPREFS_FILE, else PlayerPrefs.json in the working directory.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (var p in JsonNode.Parse(File.ReadAllText(Path)).AsObject())
                        values[p.Key] = p.Value.GetValueKind() == JsonValueKind.Number ? p.Value.GetValue<int>() : (object)p.Value.GetValue<string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var o = new JsonObject();
            foreach (var p in Values) o[p.Key] = p.Value is int i ? JsonValue.Create(i) : JsonValue.Create((string)p.Value);
            File.WriteAllText(Path, o.ToJsonString());
        }
    }

    /// <summary>Public and [SerializeField] fields, nested [Serializable] classes and lists.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return obj == null ? "" : Write(obj).ToJsonString(); }

        public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T)); }

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case bool b: return JsonValue.Create(b);
                case int i: return JsonValue.Create(i);
                case long l: return JsonValue.Create(l);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IList list:
                    var a = new JsonArray();
                    foreach (object item in list) a.Add(Write(item));
                    return a;
            }
            var o = new JsonObject();
            foreach (FieldInfo f in Cloner.SerializedFields(v.GetType())) o[f.Name] = Write(f.GetValue(v));
            return o;
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null) return null;
            if (type == typeof(string)) return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive) return node.AsValue().Deserialize(type);
            // Arrays and lists are read even at the top level here; Unity's JsonUtility only
            // accepts an object at the top level and throws for a bare array.
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JsonNode item in node.AsArray()) list.Add(Read(item, e));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(e, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object result = Activator.CreateInstance(type, true);
            JsonObject obj = node.AsObject();
            foreach (FieldInfo f in Cloner.SerializedFields(type))
                if (obj.TryGetPropertyValue(f.Name, out JsonNode value)) f.SetValue(result, Read(value, f.FieldType));
            return result;
        }
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The stand-in plays the part of the Android player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return Host.Reachability; } }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>Stands for a Java object: calls go by method name and argument count to the C#
    /// object registered for it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
        private readonly object target;
        private readonly string className;

        internal AndroidJavaObject(object target, string className)
        {
            this.target = target;
            this.className = className;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Convert.ChangeType(Invoke(methodName, args), typeof(T)); }

        public T GetStatic<T>(string fieldName)
        {
            if (!statics.TryGetValue(className + "." + fieldName, out object value))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            return (T)(value is T t ? t : (object)new AndroidJavaObject(value, value.GetType().FullName));
        }

        public void SetStatic<T>(string fieldName, T value) { statics[className + "." + fieldName] = value; }

        object Invoke(string name, object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || ps.Length != args.Length) continue;
                var converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++) converted[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
                try
                {
                    return m.Invoke(target, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + name + "' in " + className);
        }

        /// <summary>
        /// Does nothing in this stub; Unity's Dispose releases the reference held to the Java
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Accepts any class name in this stub; Unity throws an AndroidJavaException when the named
        /// Java class cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) : base(null, className) { }
    }

    /// <summary>The Java player class's entry back into the scripts: a message queued for the
    /// next frame, delivered to the named object.</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            World.messages.Add(new[] { objectName, methodName, message });
        }
    }
}
