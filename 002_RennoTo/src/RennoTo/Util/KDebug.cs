/*
 * Static logging helpers over Unity's console that format with KString.FormatStr, plus a stopwatch
 * based on real time since startup.
 */
using System;
using System.Linq;
using System.Text;
using RennoTo;

namespace RennoTo.Util
{
    public class KDebug
    {
        

        /// <summary>
        /// Stays false until init copies Unity's flag, so isDebugBuild reads false before init
        /// runs.
        /// </summary>
        static bool _isDebug;

        // setting in function of init.
        public static bool isDebugBuild {
            get {
                return _isDebug;
            }
        }

        public KDebug()
        {
        }

        public static void init()
        {
            _isDebug = UnityEngine.Debug.isDebugBuild;
        }

        public static void LogTime (string format, params object[] args)
        {
            string s = KString.FormatStr (format, args);
            DateTime t = DateTime.Now;
            s = "KDebugTime: " + t.TimeOfDay.ToString() + "  <> " + s;
            // Timed messages go out through LogError, so they show as errors in the console.
            UnityEngine.Debug.LogError(s);
        }

        public static string Log(string format, params object[] args)
        {
            string s = KString.FormatStr(format, args);
            UnityEngine.Debug.Log(s);
            return s;
        }

        public static string LogError(string format, params object[] args)
        {
            string s = KString.FormatStr(format, args);
            UnityEngine.Debug.LogError(s);
            return s;
        }

        public static void Print(params object[] args)
        {
            var sb = new StringBuilder();
            foreach (var o in args) {
                // Arguments are joined with no separator, and nulls print as "null".
                sb.Append(o == null ? "null" : o.ToString());
            }
            UnityEngine.Debug.Log(sb.ToString());
        }
        
        static float lastTick;

        public static void InitTick()
        {
            lastTick = UnityEngine.Time.realtimeSinceStartup;
        }

        public static void LogTick(string msg)
        {
            // Elapsed seconds since the last InitTick, or since startup if it never ran; LogTick
            // does not reset the mark, so successive calls give cumulative times.
            var f = UnityEngine.Time.realtimeSinceStartup - lastTick;
            UnityEngine.Debug.LogError("KdebugTick: " + f  + "  <> " + msg);
        }
    }
}
