/*
 * Parses "key = value" lines from a file or text into KArg's dictionary, with "#NAME" ... "#END"
 * blocks that are read only when NAME is defined. Four platform names open a block by going on
 * defList, "#END" closes the innermost one, and after every '#' line CheckDef decides whether
 * lines are skipped. A name counts as defined if the static sysDefDic, holding only UNITY_ANDROID,
 * or this instance's AddDef entries contain it. Block state persists between AddContent calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RennoTo.Util
{
    public class KVReader : KArg
    {

        private bool SkipToEnd;
        /// <summary>
        /// Called with each key and value; returning false keeps the pair out, and a null
        /// pushAction accepts all.
        /// </summary>
        public Function<bool, string, string> pushAction;

        private static Dictionary<string, bool> sysDefDic;

        protected List<string> defList = new List<string>();
        private Dictionary<string,bool> defDic = new Dictionary<string, bool> ();

        public KVReader(string file = null)
        {
            loadFile(file);
        }

        public void loadFile(string file)
        {
            if (file == null || !File.Exists(file)) {
                return;
            }
            var content = File.ReadAllText(file);            
            AddContent(content);
        }

        public void AddDef(string def)
        {
            // Dictionary.Add throws on a repeated name; a name only takes effect for content added
            // after it.
            defDic.Add(def, true);
        }

        public void AddContent(string content)
        {
            // Splitting on '\r' and '\n' separately turns CRLF into extra empty lines, which have
            // no '=' and are skipped.
            var arr = content.Split(new char[] {'\r', '\n',}, StringSplitOptions.None);
            int i;
            string k, v;
            string sl;
            foreach (var s in arr) {
                sl = s.Trim ();
                if (sl.StartsWith ("#")) {
                    sl = sl.Substring(1).Trim();
                    // Other '#' lines, including unknown names, act as comments but still trigger
                    // CheckDef.
                    switch (sl) {
                    case "UNITY_EDITOR_WIN":
                    case "UNITY_EDITOR_OSX":
                    case "UNITY_IOS":
                    case "UNITY_ANDROID":
                        defList.Add(sl);
                        break;
                    case "END":
                        if (defList.Count >= 1) {
                            defList.RemoveAt(defList.Count - 1);
                        }
                        Log();
                        break;
                    }
                    CheckDef();
                    continue;
                }
                if (SkipToEnd) {
                    continue;
                }
                i = sl.IndexOf ('=');
                if (i < 0) {
                    continue;
                }
                // Split at the first '=', so values may contain '='; both sides are trimmed before
                // PrePushValue sees the value.
                k = sl.Substring(0, i);
                v = sl.Substring(i + 1);
                k = k.Trim();
                v = v.Trim();
                v = PrePushValue(v);
                if (pushAction == null || pushAction(k, v)) {
                    this.dic[k] = v;
                }
            }
        }

        protected virtual string PrePushValue(string v)
        {
            return v;
        }

        protected void CheckDef()
        {
            SkipToEnd = false;
            foreach (var d in defList) {
                // Nested blocks are read only when every name on the stack is defined;
                // "#UNITY_IOS" is skipped unless AddDef("UNITY_IOS") ran first.
                if (!sysDefDic.ContainsKey(d) && !defDic.ContainsKey(d)) {
                    SkipToEnd = true;
                    break;
                }
            }

        }

        protected void Log()
        {
            var sb = new StringBuilder();
            sb.Append("SkipToEnd:");
            sb.Append(SkipToEnd);
            sb.AppendLine();
            foreach (var s in defList) {
                sb.Append(s);
                sb.Append("  ");
            }
            sb.AppendLine();
            foreach (var s in sysDefDic) {
                sb.Append(s.Key);
                sb.Append("  ");
            }
            sb.AppendLine();
            KDebug.Log(sb.ToString());
        }

        protected void LoadResourceFullPath(string p)
        {
            // A missing resource adds nothing.
            var ta = Resources.Load<TextAsset>(p);
            if (ta != null) {
                AddContent(ta.text);
            }
        }

        protected static void InitDef()
        {
            sysDefDic.Add("UNITY_ANDROID", true);
        }

        static KVReader()
        {
            sysDefDic = new Dictionary<string, bool>();
            InitDef();
        }

        /// <summary>
        /// Two-argument delegate returning R; pushAction uses it as key and value in, bool out.
        /// </summary>
        public delegate R Function<R,A1,A2>(A1 a1, A2 a2);
    }
}
