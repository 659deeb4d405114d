// Stand-in for BayatGames.SaveGameFree.SaveGame: one file per identifier under Application.persistentDataPath.
// A value of a plain type (number, bool, string, enum) is one line of invariant text; an object is one
// "field<TAB>value" line per instance field, its private fields included, and is made back without a constructor.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static string PathOf(string identifier)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return Path.Combine(Application.persistentDataPath, identifier);
        }

        static bool Plain(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal); }

        static string ToText(object v)
        {
            return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n");
        }

        static object FromText(Type t, string s)
        {
            s = s.Replace("\\n", "\n").Replace("\\\\", "\\");
            if (t.IsEnum) return Enum.Parse(t, s);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        public static void Save<T>(string identifier, T obj)
        {
            Type t = obj == null ? typeof(T) : obj.GetType();
            // Each field is written with Convert.ToString, so on Load only fields of plain types
            // come back. The library's default JSON serializer also keeps nested objects and
            // collections.
            string text = Plain(t) ? ToText(obj)
                : string.Join("\n", t.GetFields(Fields).Select(f => f.Name + "\t" + ToText(f.GetValue(obj))));
            File.WriteAllText(PathOf(identifier), text);
        }

        public static T Load<T>(string identifier) { return Load(identifier, default(T)); }

        public static T Load<T>(string identifier, T defaultValue)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path)) return defaultValue;
            string text = File.ReadAllText(path);
            if (Plain(typeof(T))) return (T)FromText(typeof(T), text);
            object obj = FormatterServices.GetUninitializedObject(typeof(T));
            foreach (string line in text.Split('\n'))
            {
                string[] pair = line.Split(new[] { '\t' }, 2);
                FieldInfo f = typeof(T).GetField(pair[0], Fields);
                if (f != null && pair.Length == 2) f.SetValue(obj, pair[1] == "" && f.FieldType == typeof(string) ? pair[1] : FromText(f.FieldType, pair[1]));
            }
            return (T)obj;
        }
    }
}
