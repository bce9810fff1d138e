/*
 * String helpers: placeholder substitution by plain text replacement, and reading the trailing
 * number of an identifier.
 */
using UnityEngine;
using System.Text;

namespace RennoTo.Util
{
    public class KString
{
    public KString ()
    {
    }

    public static string FormatStr (string format, params object[] args)
    {
        string s = format;
        string os;
        object o;
        for (int i = 0; i < args.Length; ++i) {
            o = args[i];
            if (o == null) {
                os = "null";
            } else {
                os = o.ToString ();
            }
            // Only the exact "{i}" text is replaced, so format specs like "{0:X2}" stay in the
            // output.
            s = s.Replace ("{" + i + "}", os);
        }
        return s;
    }

    // return last number try to parse to int
    public static int GetTierFromId (string s)
    {
        if (s == null) {
            return 0;
        }
        int i = s.Length;
        char[] a = s.ToCharArray ();
        while (i-- > 0) {
            char b = a [i];
            if (b < 48 || b > 57) {
                break;
            }
        }
        // i ends at the last non-digit, so ++i is where the digit run starts: "abc12" gives 12,
        // "123" gives 123, and no digits or an overflowing run give 0.
        ++i;
        if (i >= 0 && i <= s.Length) {
            s = s.Substring (i);
            i = 0;
            int.TryParse (s, out i);
        }
        return i;
    }

}
}
