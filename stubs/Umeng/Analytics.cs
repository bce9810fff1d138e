// Stands in for the analytics SDK's Unity front (Umeng.Analytics). There is no analytics service
// here: each call is printed (Debug.Log), and the online config is read, on UpdateOnlineConfig,
// from a key=value file on this machine named by the UMENG_ONLINE_CONFIG environment variable.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        const string ONLINE_CONFIG_VAR = "UMENG_ONLINE_CONFIG";

        static Dictionary<string, string> onlineConfig = new Dictionary<string, string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        /// <summary>
        /// Replaces the online config with the file's "key=value" lines; without the variable or the
        /// file the config is empty.
        /// </summary>
        public static void UpdateOnlineConfig()
        {
            string path = Environment.GetEnvironmentVariable(ONLINE_CONFIG_VAR);
            Debug.Log("Umeng UpdateOnlineConfig(" + path + ")");
            var config = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        config[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            onlineConfig = config;
        }

        /// <summary>
        /// An unknown key gives an empty string.
        /// </summary>
        public static string GetConfigParamForKey(string key)
        {
            string value;
            if (!onlineConfig.TryGetValue(key, out value))
                value = "";
            Debug.Log("Umeng GetConfigParamForKey(" + key + ") = " + value);
            return value;
        }

        public static void Event(string eventId)
        {
            Debug.Log("Umeng Event(" + eventId + ")");
        }
    }
}
