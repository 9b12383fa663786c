using System.IO;
using UnityEngine;

namespace ZENVOVIK {
    /// <summary>
    /// The saved game, a JSON file in Application.persistentDataPath.
    /// </summary>
    public class ConfigSaver {
        public static ConfigSaver CONFIG_SAVER = null;
        
        public ConfigParameters parameters = new ConfigParameters();
        
        private static string ConfigPath {
            get { return Path.Combine(Application.persistentDataPath, "config.json"); }
        }
        
        /// <summary>
        /// Made on the first call, from the saved file or else as a new game.
        /// </summary>
        public static void LoadIfNotExists() {
            if (CONFIG_SAVER != null) return;
            
            CONFIG_SAVER = new ConfigSaver();
            if (File.Exists(ConfigPath)) {
                CONFIG_SAVER.parameters = JsonUtility.FromJson<ConfigParameters>(File.ReadAllText(ConfigPath));
            }
        }
        
        public void SaveConfig() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(ConfigPath, JsonUtility.ToJson(parameters));
        }
    }
}
