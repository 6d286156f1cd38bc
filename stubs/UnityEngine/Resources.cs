// Stand-in for the Unity engine: loads assets from the program's Resources folder.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Reads &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.&lt;any extension&gt;: a TextAsset holds the text,
        /// a ScriptableObject is filled from it as JSON. Null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string file = Directory.GetFiles(folder)
                .Where(f => Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta")
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            string text = File.ReadAllText(file);
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                asset = ScriptableObject.CreateInstance(typeof(T));
                JsonUtility.FromJsonOverwrite(text, asset);
            }
            else if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(text);
            }
            else
            {
                return null;
            }
            asset.name = name;
            return (T)asset;
        }
    }
}
