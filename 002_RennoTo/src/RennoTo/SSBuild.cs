using UnityEngine;
using RennoTo.Util;
using System.IO;
#if UNITY_EDITOR
using UnityEditor;
#endif
using RennoTo;

namespace RennoTo
{
    public class SSBuild
    {
        private const string RSPath = "build/build";
        private const string FileSuffix =".txt";
        private static KVReader reader;
        static SSBuild()
        {
            reader = new KVReader();
            reader.AddDef("CMDBUILD");//需要同步的字段
           
            //value string :是内容，null 是注释，{}同步配置
            reader.pushAction = delegate(string key, string value)
            {
                return value != null && !value.StartsWith("{") ;
            };
        }

        public static void LoadInEditor()
        {
            var path = Path.Combine(Application.dataPath, "Resources");
            path = Path.Combine(path, RSPath+FileSuffix);
            reader.loadFile(path);
        }
        public static void SaveToEditor()
        {
            var path = Path.Combine(Application.dataPath, "Resources");
            path = Path.Combine(path, RSPath+FileSuffix);
            File.WriteAllText(path, reader.ToString());
        }

        public static void LoadInApp()
        {
            var rs = Resources.Load<TextAsset>(RSPath);
            if (rs != null)
            {
                reader.AddContent(rs.text);
            }
            else
            {//不打包
            }
        }

        public static void DebugLog()
        {
            KDebug.Log("============\n"+reader.ToString());
        }
        public string GetReaderString()
        {
            return reader.ToString();
        }


        public static bool isDebug
        {
            get
            {
                return reader.GetBool("Debug", false);
            }
            set
            {
                reader.SetString("Debug", value.ToString());
            }
        }

        public static string gameVersion
        {
            get
            {
                return reader.GetString("BundleVersion", null);
            }
            set
            {
                reader.SetString("BundleVersion", value);
            }
        }
        public static string platString
        {
            get
            {
                return reader.GetString("Plat", null);
            }
            set
            {
                reader.SetString("Plat", value);
            }
        }

        public static bool GetBool(string key)
        {
            return reader.GetBool(key, false);
        }

        public static string GetString(string key)
        {
            return reader.GetString(key, null);
        }

        public static int GetInt(string key)
        {
            return reader.GetInt(key, 0);
        }


    }
}
