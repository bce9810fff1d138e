/*
 * Caches one configuration per name, each filled on creation from the text resource config/<name>
 * by KVReader's line parser.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RennoTo.Util
{
    public class KConfig : KVReader
    {
        protected string name;
        protected KConfig(string name) : base(null)
        {
            this.name = name;
            LoadResourceConfig();
        }

        static Dictionary<string,KConfig> stDic = new Dictionary<string, KConfig>();
        public static KConfig GetInstance(string name = "lab_config")
        {
            KConfig k = null;
            if (!stDic.TryGetValue(name, out k)) {
                k = new KConfig(name);
                stDic[name] = k;
            }
            return k;
        }

        /// <summary>
        /// Loading another resource adds to the existing entries, overwriting only keys that appear
        /// again; a missing resource changes nothing.
        /// </summary>
        public void LoadResourceConfig(string p = null)
        {
            if (p == null) {
                p = name;
            }
            LoadResourceFullPath("config/"+p);
        }

    }
}
