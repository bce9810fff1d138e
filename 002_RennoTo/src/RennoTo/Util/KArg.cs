/*
 * Collects key/value strings from command-line style words, then reads them back as strings,
 * lists, numbers or flags, falling back to a default when a key is missing or does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using RennoTo;

namespace RennoTo.Util
{
    public class KArg
    {
        protected Dictionary<string, string> dic = new Dictionary<string, string>();

        public KArg()
        {
        }

        public void Init(string[] args)
        {
            string k, v, sl;
            foreach (var s in args) {
                sl = s.Trim();
                // A leading dash marks a flag stored as "true"; the rest of the word becomes the
                // key untouched, so "-k=v" stores the key "k=v".
                if (sl.StartsWith("-")) {
                    k = sl.Substring(1);
                    dic[k] = "true";
                } else {
                    // Words with neither a dash nor '=' are ignored; the split is at the first
                    // '=', so "a=b=c" gives key "a" and value "b=c", and a repeated key keeps its
                    // last value.
                    var i = sl.IndexOf('=');
                    if (i >= 0) {
                        k = sl.Substring(0, i).Trim();
                        v = sl.Substring(i + 1).Trim();
                        dic[k] = v;
                    }
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Lines follow the dictionary's enumeration order, which is not sorted.
            foreach (var kv in dic) {
                sb.Append(kv.Key);
                sb.Append(" = ");
                sb.Append(kv.Value);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public void SetString(string key, string value)
        {
            dic[key] = value;
        }

        public string GetString(string key, string def = null)
        {
            if (dic.ContainsKey(key)) {
                return dic[key];
            }
            return def;
        }

        public string[] GetList(string key, char seperator = ',')
        {
            // An absent key gives null rather than an empty array, while a present but empty value
            // gives one empty string.
            string val = GetString(key);
            if (val != null) {
                var list = val.Split(seperator);
                for (int i = 0; i < list.Length; ++i) {
                    list[i] = list[i].Trim();
                }
                return list;
            }
            return null;
        }

        public int GetInt(string key, int def = 0)
        {
            string val = GetString(key);
            int v;
            // A missing key passes null to TryParse, which fails, so def covers both absent and
            // unparseable values; GetFloat parses with the current culture.
            return int.TryParse(val, out v) ? v : def;
        }

        public float GetFloat(string key, float def = 0)
        {
            string val = GetString(key);
            float v;
            return float.TryParse(val, out v) ? v : def;
        }

        public bool GetBool(string key, bool def = false)
        {
            string val = GetString(key);
            bool v;
            return bool.TryParse(val, out v) ? v : def;
        }

        public void MergeWith(KArg arg, bool append = false)
        {
            foreach (var kv in arg.dic) {
                // Without append only keys already present here are overwritten; with append every
                // key of arg is copied, new ones included.
                if (dic.ContainsKey(kv.Key) || append) {
                    dic[kv.Key] = kv.Value;
                }
            }
            
        }

        public void Merge(string myKey, KArg arg, string argKey = null)
        {
            if (argKey == null) {
                argKey = myKey;
            }
            // Copies one value, optionally under a different key, and leaves this key alone when
            // arg is null or lacks it.
            if (arg != null && arg.dic.ContainsKey(argKey)) {
                SetString(myKey, arg.GetString(argKey));
            }
        }

        public void DoEachItem(Action<string, string> ac)
        {
            foreach (var s in dic) {
                if (ac != null) {
                    ac(s.Key, s.Value);
                }
            }
        }

    }
}
