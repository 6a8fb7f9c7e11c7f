// Stand-in for Unity's asset loading (UnityEngine.Resources), written for this project. The assets are the
// JSON files in Application.dataPath/assets: each file maps asset names to objects whose "type" names a
// ScriptableObject class and whose other members set its fields by name (public or [SerializeField]).
// Another asset is given by its name; a Sprite, AudioClip or Texture2D by a name that gives a blank
// placeholder; a Color as "#rrggbb" or "#rrggbbaa"; a LocalizedString as "Table/Entry"; a list as an array;
// a dictionary or a plain serializable class as an object. Once all are read, each asset gets OnEnable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Localization;

namespace UnityEngine
{
    public static class Resources
    {
        private static List<Object> assets;
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        /// <summary>The asset of that name and type, or null.</summary>
        public static T Load<T>(string path) where T : Object =>
            Assets().OfType<T>().FirstOrDefault(a => a.name == path);

        /// <summary>Every asset of the type; the path is not used, as all assets sit in one folder.</summary>
        public static T[] LoadAll<T>(string path) where T : Object => Assets().OfType<T>().ToArray();

        private static List<Object> Assets()
        {
            if (assets != null) return assets;
            assets = new List<Object>();
            var documents = Directory.GetFiles(Path.Combine(Application.dataPath, "assets"), "*.json").OrderBy(f => f)
                .SelectMany(f => JsonDocument.Parse(File.ReadAllText(f)).RootElement.EnumerateObject()).ToList();
            foreach (var asset in documents)
            {
                var type = FindType(asset.Value.GetProperty("type").GetString());
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = asset.Name;
                assets.Add(o);
            }

            for (int i = 0; i < documents.Count; i++) Fill(assets[i], documents[i].Value);
            foreach (var o in assets.ToList()) Lifecycle.Send(o, "OnEnable");
            return assets;
        }

        private static Type FindType(string name)
        {
            Type Search() => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
            var type = Search();
            if (type != null) return type;
            foreach (var reference in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
                Assembly.Load(reference);
            return Search() ?? throw new InvalidDataException($"Unknown asset type '{name}'.");
        }

        private static void Fill(object target, JsonElement json)
        {
            var fields = Cloner.SerializedFields(target.GetType()).ToList();
            foreach (var member in json.EnumerateObject().Where(m => m.Name != "type"))
            {
                var field = fields.FirstOrDefault(f => f.Name == member.Name)
                            ?? throw new InvalidDataException($"{target.GetType().Name} has no field '{member.Name}'.");
                field.SetValue(target, Read(member.Value, field.FieldType));
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Color)) return ReadColor(json.GetString());
            if (type == typeof(LocalizedString))
            {
                var parts = json.GetString().Split('/', 2);
                return new LocalizedString(parts[0], parts[1]);
            }

            if (typeof(Object).IsAssignableFrom(type)) return Asset(json.GetString(), type);
            if (type.IsArray)
            {
                var items = json.EnumerateArray().ToList();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }

            var result = Activator.CreateInstance(type, true);
            if (result is IDictionary dictionary)
            {
                var kv = type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)).GetGenericArguments();
                foreach (var p in json.EnumerateObject())
                    dictionary[kv[0].IsEnum ? Enum.Parse(kv[0], p.Name) : Convert.ChangeType(p.Name, kv[0], CultureInfo.InvariantCulture)] = Read(p.Value, kv[1]);
            }
            else if (result is IList list)
                foreach (var item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
            else
                Fill(result, json);
            return result;
        }

        private static Object Asset(string name, Type type)
        {
            var asset = assets.FirstOrDefault(a => a.name == name && type.IsInstanceOfType(a));
            if (asset != null) return asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) throw new InvalidDataException($"No asset '{name}' of type {type.Name}.");
            if (!placeholders.TryGetValue((type, name), out asset))
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                placeholders[(type, name)] = asset;
            }

            return asset;
        }

        private static Color ReadColor(string hex)
        {
            float Byte(int i) => int.Parse(hex.Substring(1 + 2 * i, 2), NumberStyles.HexNumber) / 255f;
            return new Color(Byte(0), Byte(1), Byte(2), hex.Length > 7 ? Byte(3) : 1);
        }
    }
}
