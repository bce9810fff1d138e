/*
 * Wrappers over Unity PlayerPrefs: a static snapshot of chosen string keys that can be written
 * back, string get and set, and a stored counter.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using RennoTo;

namespace RennoTo.Util
{
    public class KPlayerPrefs
    {
        public KPlayerPrefs()
        {
        }

        static Dictionary<string, string> sdic = new Dictionary<string, string> ();

        public static void BackUp(params string[] args)
        {
            string v;
            foreach (var k in args) {
                // Keys not present are skipped, so ReStore will not create them.
                if (!PlayerPrefs.HasKey(k)) {
                    continue;
                }
                v = PlayerPrefs.GetString(k);
                sdic[k] = v;
            }
        }

        public static void ReStore()
        {
            foreach (var k in sdic.Keys) {
                PlayerPrefs.SetString(k, sdic[k]);
            }
            // The snapshot is emptied, so a second ReStore writes nothing until BackUp runs again.
            sdic.Clear();
        }

        public static string GetEncodeString(string key, string def = "")
        {
            // Values pass straight to PlayerPrefs with nothing applied in between.
            return PlayerPrefs.GetString(key, def);
        }

        public static void SaveEncodeString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static int GetTicInt(string key, bool addOne = true)
        {
            int id = PlayerPrefs.GetInt(key, 0);
            if (addOne) {
                // With addOne the stored value is raised before returning, so the first call on a
                // new key returns 1; without it the current value, 0 when absent, comes back
                // unchanged.
                id++;
                PlayerPrefs.SetInt(key, id);
            }
            return id;
        }
    }
}
