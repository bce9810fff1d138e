/*
 * General helpers for time, hashing, hex dumps, bit flags, URL building and string padding, plus
 * KRect, a rectangle with integer fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace RennoTo.Util
{
    public class KUtil
{
    public KUtil()
    {
    }

    #region sys util
    /// <summary>
    /// UTC時間を取得する
    /// </summary>
    /// <returns></returns>
    public static long getUTCTime ()
    {
        // Whole seconds between now in UTC and the epoch parsed from the literal, the fraction
        // dropped by the cast.
        return (long)(DateTime.UtcNow - DateTime.Parse ("1970.1.1")).TotalSeconds;
    }

    /// <summary>
    /// 分秒　ー＞　秒
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int ParseTime (string str)
    {
        int total = 0;
        int p = 1;
        int t;
        string[] arr = str.Split (':');
        // Works from the right with the factor growing by 60: "1:02:03" gives 3 + 2*60 + 1*3600 =
        // 3723; a non-numeric or empty part makes int.Parse throw.
        for (int i = arr.Length - 1; i >= 0; --i) {
            t = int.Parse (arr[i]);
            total += p * t;
            p *= 60;
        }
        return total;
    }
    /// <summary>
    /// 計算MD5
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetMD5Hash (string str)
    {
        MD5 md5 = new MD5CryptoServiceProvider ();
        byte[] buffer = Encoding.UTF8.GetBytes (str);
        buffer = md5.ComputeHash (buffer);
        StringBuilder stringBuilder = new StringBuilder ();
        foreach (byte b in buffer) {
            // Each byte becomes two lowercase hex digits, giving a 32-character string.
            stringBuilder.Append (b.ToString ("x2").ToLower ());
        }

        return stringBuilder.ToString ();
    }

    public static string GetFileMD5 (string path)
    {
        if (!File.Exists (path)) {
            // A missing file yields null rather than a hash.
            return null;
        }
        MD5 md5 = new MD5CryptoServiceProvider ();
        byte[] md5out;
        using (FileStream fs = new FileStream (path, FileMode.Open, FileAccess.Read)) {
            md5out = md5.ComputeHash (fs);
        }

        StringBuilder returning = new StringBuilder ();
        foreach (var b in md5out) {
            returning.Append (b.ToString ("x2").ToLower ());
        }
        return returning.ToString ();
    }

    public static bool isTrue (object obj)
    {
        // Only a boxed bool counts; any other value, such as the string "true" or 1, makes both
        // isTrue and isFalse return false.
        return obj != null && obj is bool && (bool)obj;
    }

    public static bool isFalse (object obj)
    {
        return obj != null && obj is bool && !(bool)obj;
    }

    public static string filterInvalidUTF83Char (string str)
    {
        if (str == null) {
            return str;
        }
        string s = string.Empty;
        foreach (var c in str) {
            // Every surrogate half is dropped, so characters outside the Basic Multilingual Plane,
            // such as most emoji, vanish entirely.
            if (isValidChar (c)) {
                s += c;
            }
        }
        return s;
    }

    static bool isValidChar (char c)
    {
        return !char.IsHighSurrogate (c) && !char.IsLowSurrogate (c);
    }

    /// <summary>
    /// Each level adds "../", so lv = 1 with "a/b/c" resolves to "a/b".
    /// </summary>
    public static string GetParentDir (string dir, int lv = 1)
    {
        // A directory that does not exist yields null; the result is an absolute path, since
        // FullName is returned.
        if (!Directory.Exists (dir)) {
            return null;
        }
        string f = "/";
        for (int i = 0; i < lv; i++) {
            f += "../";
        }
        return Directory.GetParent(dir + f).FullName;
    }

    public static UInt32 Color2Uint(Color32 c)
    {
        int i = 0;
        // Packs as ARGB: opaque red (a = 255, r = 255, g = b = 0) becomes 0xFFFF0000.
        i|= c.a << 24;
        i |= c.r << 16;
        i |= c.g << 8;
        i |= c.b;
        return (uint)i;
    }

    public static string Hex2Str (byte[] b, int offset = 0, int len = -1)
    {
        string s = string.Empty;
        if (b == null) {
            return "null";
        }
        // A negative len means the rest of the array from offset.
        if (len < 0) {
            len = b.Length - offset;
        }
        // Output is the count, then each byte as two uppercase hex digits plus a space: {0x0A,
        // 0xFF} gives "2 Bytes: 0A FF ".
        s = "" + len + " Bytes: ";
        for (int i = 0; i < len; i++) {
            s += string.Format ("{0:X2}", b [i + offset]);
            s += " ";
        }
        return s;
    }

    public static string ToHexString (byte[] bytes, int spacing = 0)
    {
        return ToHexString (bytes, 0, bytes.Length, spacing);
    }

    public static string ToHexString (byte[] bytes, int offset, int count, int spacing = 0)
    {
        var hex = new StringBuilder (count * 2);
        string sp = string.Empty;

        // spacing spaces follow every byte, the last one included: {0x01, 0xAB} with spacing 1
        // gives "01 AB ".
        for (int i = 0; i < spacing; i++) {
            sp += " ";
        }
        for (int i = 0; i < count; i++) {
            hex.AppendFormat ("{0:X2}", bytes [offset + i]);
            hex.Append (sp);
        }
        return hex.ToString ();
    }

    // 指定した位置に1か0が来てるかの判定
    public static bool ISFlagTrue (byte b, int i)
    {
        // Bit 0 is the least significant; for i of 8 or more the mask truncates to 0, so the
        // result is false.
        byte t = (byte)(1 << i);
        return (b & t) != 0;
    }

    // 指定した位置の1か0のbyte度立ってしまい、その他は全部0の数を得る
    public static byte SetFlag (byte b, int i, int flag = 0)
    {
        byte k = (byte)(1 << i);
        // flag 0 clears the bit and any other value sets it: SetFlag(0x0F, 1) gives 0x0D.
        if (flag == 0) {
            k = (byte)(255 ^ k);
            b = (byte)(b & k);
        } else {
            b = (byte)(b | k);
        }
        return b;
    }

    public static WWWForm HashTo3WForm (Dictionary<string, object> dic)
    {
        if (dic == null) {
            return null;
        }
        var req = new WWWForm ();
        foreach (KeyValuePair<string, object> kv in dic) {
            // Each value goes in through ToString, so a null value throws.
            req.AddField (kv.Key, kv.Value.ToString ());
        }

        return req;
    }

    public static string PatchGetURL (string url, Dictionary<string, object> dic)
    {
        var req = HashTo3WForm (dic);
        // A null dictionary passes null bytes on, which leaves the URL unchanged.
        return PatchGetURL (url, req == null ? null : req.data);
    }

    public static string PatchGetURL (string url, byte[] d)
    {
        if (d == null || d.Length == 0) {
            return url;
        }
        // The form data is appended as text after '?', which is added only if the trimmed URL does
        // not already end with one.
        url = url.Trim ();
        string s = Encoding.UTF8.GetString (d);
        if (url.EndsWith ("?")) {
            url += s;
        } else {
            url = url + "?" + s;
        }
        return url;
    }

    /// <summary>
    /// This function formats the input string and adds space character to the front or end.
    /// </summary>
    /// <returns>The string with sub length.</returns>
    /// <param name="str">String.</param>
    /// <param name="preAdd">If set to <c>true</c> pre add.</param>
    /// <param name="max">Max.</param>
    /// <param name="fix">Fix.</param>
    public static string FormatStringWithSubLength (string str, bool preAdd = false, int max = 13, int fix = 4)
    {
        int l = str.Length;
        int a = 0;
        if (l > max) {
            // Long strings are rounded up to a multiple of fix, short ones to max, and the loop
            // below adds one space more than l: with max 13 and fix 4, length 3 gets 11 spaces
            // (total 14) and length 15 gets 2 (total 17).
            l = (fix - (l % fix)) % fix;
        } else {
            l = max - l;
        }
        string s = string.Empty;
        while (a++ <= l) {
            s += " ";
        }
        if (preAdd) {
            str = s + str;
        } else {
            str = str + s;
        }
        return str;
    }

    public static string GetSubString (string src, int idx = -1, char div = '/')
    {
        string[] l = src.Split (div);
        if (idx < 0) {
            idx = l.Length - 1;
        }
        // With the default idx the last piece comes back, "a/b/c" giving "c"; an idx past the end
        // throws.
        return l [idx];
    }

    public static string FixStringWithTab (string str, string tab = "\t")
    {
        string t = string.Empty;
        string k;
        int i = 0;
        // Pass i replaces "{TAB}" (i = 1) or "{TABi}" with i tabs, so {TAB} to {TAB5} cover one to
        // five tabs; "{TAB1}" is not recognized.
        while (i++ < 5) {
            t += tab;
            if (i == 1) {
                k = "{TAB}";
            } else {
                k = "{TAB" + i + "}";
            }
            str = str.Replace (k, t);
        }
        return str;
    }

    public static void DoEach<T>(T[] list, Action<T> ac)
    {
        // A null array is a no-op; ac itself must not be null once there are items.
        if (list == null) {
            return;
        }
        foreach (var e in list) {
            ac (e);
        }
    }

    #endregion

}

    /// <summary>
    /// Integer rectangle; the Rect overload truncates each float toward zero, so 1.9 becomes 1 and
    /// -1.5 becomes -1.
    /// </summary>
    public class KRect
    {
        public int x = 0;
        public int y = 0;
        public int width = 0;
        public int height = 0;

        public KRect()
        {
        }

        public void setRect(Rect rect) {
            setRect((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
        }

        public void setRect(int x, int y, int width, int height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
