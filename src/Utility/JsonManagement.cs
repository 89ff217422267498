using System.IO;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Reads and writes serializable objects as JSON files through JsonUtility.
    /// </summary>
    public static class JsonManagement
    {
        public static void ReadJson<T>(string path, out T obj)
        {
            obj = JsonUtility.FromJson<T>(File.ReadAllText(path));
        }

        public static void WriteJson<T>(string path, T obj)
        {
            File.WriteAllText(path, JsonUtility.ToJson(obj, true));
        }
    }
}
