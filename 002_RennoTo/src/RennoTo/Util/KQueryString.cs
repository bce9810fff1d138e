/*
 * Converts between query strings and dictionaries, URL-escaping keys and values through Unity's
 * WWW helpers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RennoTo.Util
{
    /// <summary>
    /// Class KQueryString - querystring (post data) 処理
    /// </summary>
    public static class KQueryString
    {
        /// <summary>
        /// string（query）をDictionaryに変更
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static Dictionary<string, object> Parse(string query)
        {
            var ret = new Dictionary<string, object>();
            // Anything up to and including the first '?' is dropped, so a full URL and a bare
            // query both work.
            int i = query.IndexOf('?');
            if(i >= 0){
                query = query.Substring(i + 1);
            }
            // Empty pieces from "&&" or a trailing '&' are dropped.
            foreach (var param in query.Split(new char[] {'&'}, System.StringSplitOptions.RemoveEmptyEntries))
            {
                // Only pieces with at most one '=' count: "?a=1&b&c=x=y" gives a = "1", b = "" and
                // no entry for c; a repeated key keeps its last value.
                var info = param.Split('=');
                var k = WWW.UnEscapeURL(info[0]);
                if (info.Length == 1)
                {
                    ret[k] = string.Empty;
                }
                else if (info.Length == 2)
                {
                    ret[k] = WWW.UnEscapeURL(info[1]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Dictionaryをstringに変換
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Stringify(Dictionary<string, object> data)
        {
            var sb = new StringBuilder(2048);
            // added starts true so no '&' precedes the first pair.
            bool added = true;
            foreach (var keyval in data)
            {
                // Values are written via ToString, so a null value throws.
                var s = WWW.EscapeURL(keyval.Key) + '=' + WWW.EscapeURL(keyval.Value.ToString());

                if (added == false)
                {
                    sb.Append('&');
                }
                added = false;

                sb.Append(s);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Dictionaryをstringに変換(KEYをソートして)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string StringifySorted(Dictionary<string, object> data)
        {
            StringBuilder builder = new StringBuilder(2048);
            bool added = true;

            List<string> keyList = new List<string>(data.Keys.Count);
            foreach (object key in data.Keys)
            {
                keyList.Add((string)key);
            }
            // Sorted with the default string comparer, which is culture-sensitive, not ordinal.
            keyList.Sort();

            foreach (string key in keyList)
            {
                string v = data[key].ToString();
                var s = WWW.EscapeURL(key) + '=' + WWW.EscapeURL(v);

                if (added == false)
                {
                    builder.Append('&');
                }
                added = false;

                builder.Append(s);
            }

            return builder.ToString();
        }
    }
}
