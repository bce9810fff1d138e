/*
 * Holds the localized strings of one language in a single static instance, loaded from the text
 * resource locale/<lan> with one pair of surrounding quotes stripped from each value.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using RennoTo;

namespace RennoTo.Util
{
    public class KLocale : KVReader
    {
        static KLocale _instance;
        private KLocale() : base(null)
        {
        }
        static KLocale()
        {
            _instance = new KLocale();
        }

        protected override string PrePushValue(string v)
        {
            if(v != null){
                if(v.StartsWith("\"")){
                    v = v.Substring(1);
                }
                if(v.EndsWith("\"")){
                    v = v.Substring(0,v.Length - 1); 
                }
            }
            return v;
        }

        public static string curLan { get; protected set;}

        public static void ResetLan(string lan)
        {
            // Entries of the previous language stay unless the new file redefines them, since
            // loading only adds and overwrites.
            _instance.LoadResourceFullPath("locale/" + lan);
            curLan = lan;
        }

        public static string LocaleString(string key, params object[] args)
        {
            string str = _instance.GetString(key, string.Empty);
            // A missing key formats the empty string; literal braces in a text must be doubled or
            // string.Format throws; escaped \n and \t sequences are converted only after
            // formatting.
            str = string.Format(str, args);
            str = str.Replace("\\n", "\n");
            str = str.Replace("\\t", "\t");
            return str;
        }
        
    }
}
