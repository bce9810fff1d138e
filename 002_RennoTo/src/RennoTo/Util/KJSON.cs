/*
 * Converts objects to and from JSON with Newtonsoft.Json, reading either Unity text resources or
 * KEncode-scrambled files in the form WriteFile produces.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using RennoTo;

namespace RennoTo.Util
{
    public class KJSON
    {
        public KJSON()
        {
        }

        public static string Serialize(object obj, bool format = true) {
            if (format) {
                return Newtonsoft.Json.JsonConvert.SerializeObject(obj,Newtonsoft.Json.Formatting.Indented);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(string s) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(s);
        }

        public static T ReadResource<T>(string p)
        {
            T obj = default(T);
            // Any failure, from a missing resource to malformed JSON, yields default(T) instead of
            // an exception.
            try {
                var ta = Resources.Load<TextAsset>(p);
                if (ta != null && ta.text != null) {
                    obj = Deserialize<T>(ta.text);
                }
            } catch (Exception) {
            }
            return obj;
        }

        public static T ReadFile<T>(string p)
        {
            T obj = default(T);
            if (File.Exists(p)) {
                try {
                    // The file is unscrambled by KFileTool first; content that does not parse
                    // afterwards ends in the catch and returns default(T).
                    var s = KFileTool.ReadAllText(p);
                    obj = Deserialize<T>(s);
                } catch (Exception) {
                }
            }
            return obj;
        }

        public static void WriteFile(string p, object obj)
        {
            // Always written indented.
            var s = Serialize(obj);
            KFileTool.WriteAllText(p, s);
        }
    }
}
