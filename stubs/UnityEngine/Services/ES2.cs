// Stands in for Easy Save 2 (ES2): saves [Serializable] object graphs, one file per key,
// under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public static class ES2
{
    // Fields only, public and private, [NonSerialized] skipped, as Unity and ES2 do.
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        TypeNameHandling = TypeNameHandling.Auto,
        DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    public static void Save<T>(T value, string key)
    {
        var path = PathOf(key);
        var temp = path + ".tmp";
        // Writes Json.NET JSON through a temporary file, while Easy Save 2 writes its own binary
        // format, so its files cannot be read here.
        File.WriteAllText(temp, JsonConvert.SerializeObject(value, typeof(T), Settings));
        if (File.Exists(path))
        {
            File.Replace(temp, path, null);
        }
        else
        {
            File.Move(temp, path);
        }
    }

    public static T Load<T>(string key)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(key)), Settings);
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }

    public static void Delete(string key)
    {
        File.Delete(PathOf(key));
    }

    private static string PathOf(string key)
    {
        var dir = UnityEngine.Application.persistentDataPath;
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, key);
    }
}
