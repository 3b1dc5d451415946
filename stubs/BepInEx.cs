// Stand-in for BepInEx 5, the plug-in loader: its plug-in attributes, BaseUnityPlugin and the cfg file
// kept in BepInEx/config/<GUID>.cfg under the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Name and Version are dropped here, while BepInEx keeps them on the attribute.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) => this.GUID = GUID;

        public string GUID { get; }
    }

    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID) { }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public ConfigFile Config { get; }

        protected BaseUnityPlugin() =>
            Config = new ConfigFile(Path.Combine("BepInEx", "config", GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T>
    {
        /// <summary>
        /// Setting Value here only stores it; in BepInEx it also raises SettingChanged and can save
        /// the file.
        /// </summary>
        public T Value { get; set; }
    }

    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> read = new();
        private readonly System.Text.StringBuilder text = new();
        private string lastSection;

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split('=', 2, StringSplitOptions.TrimEntries);
                if (parts[0].StartsWith('[')) section = parts[0].Trim('[', ']');
                else if (parts.Length == 2 && !parts[0].StartsWith('#')) read[(section, parts[0])] = parts[1];
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T> { Value = defaultValue };
            if (read.TryGetValue((section, key), out string value))
                entry.Value = (T)Convert.ChangeType(value, typeof(T));
            if (section != lastSection) text.Append($"[{section}]\n\n");
            lastSection = section;
            text.Append($"## {description}\n{key} = {entry.Value}\n\n");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString());
            return entry;
        }
    }
}
