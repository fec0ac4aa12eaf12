// Stand-in for Easy Save 3 (ES3), written from the game's calls; not the library's code.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Key/value store: each filePath (relative to Application.persistentDataPath) is one JSON object file
/// mapping keys to the values saved, written as JSON.
/// </summary>
public static class ES3
{
    public static void Save<T>(string key, T value, string filePath)
    {
        JsonObject data = Read(filePath);
        data[key] = JsonSerializer.SerializeToNode(value);
        string path = FullPath(filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToJsonString());
    }

    public static T Load<T>(string key, string filePath)
    {
        if (!Read(filePath).TryGetPropertyValue(key, out JsonNode node))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
        }
        return node == null ? default : node.Deserialize<T>();
    }

    public static bool KeyExists(string key, string filePath)
    {
        return Read(filePath).ContainsKey(key);
    }

    public static bool FileExists(string filePath)
    {
        return File.Exists(FullPath(filePath));
    }

    public static void DeleteFile(string filePath)
    {
        string path = FullPath(filePath);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static string FullPath(string filePath)
    {
        return Path.Combine(Application.persistentDataPath, filePath);
    }

    private static JsonObject Read(string filePath)
    {
        string path = FullPath(filePath);
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
    }
}
