using UnityEngine;
using System.Collections.Generic;
using RennoTo.Util;
#if UNITY_EDITOR
using UnityEditor;
#endif


namespace MiteTo.Config
{
    /// <summary>
    /// 项目配置信息（将由SS CS 同时替换战略）
    /// </summary>
    public class SSConst
    {
        public SSConst()
        {
        }

        public const string EditorRootPath = "Assets/Standard Assets/Editor/MiteTo";
        public const string ScriptsRootPath = "Assets/Standard Assets/MiteTo/Scripts";

        public static string AbsoluteEditorRootPath
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 1) +"/"+ EditorRootPath;
            }
        }
        public static string AbsoluteScriptsRootPath
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 1) +"/"+ ScriptsRootPath;
            }
        }

        /// <summary>
        /// SControl\Core\AndroidPorter
        /// </summary>
        public static string AndroidSSDir
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 3) + "/Core/AndroidPorter";
            }
        }
        /// <summary>
        /// SControl\MiteTo\AndroidProject
        /// </summary>
        public static string AndroidPortDir
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 2) + "/MiteTo/AndroidProject";
            }
        }

        /// <summary>
        /// SControl\Core\IOSPorter
        /// </summary>
        public static string IosSSDir
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 3) + "/Core/IOSPorter";
            }
        }
        /// <summary>
        /// SControl\MiteTo\IOSProject
        /// </summary>
        public static string IosPortDir
        {
            get
            {
                return KUtil.GetParentDir(Application.dataPath, 2) + "/MiteTo/IOSProject";
            }
        }

        protected static string  strDebug =        "{GAME_DEBUG}";

        public static string FixString(string str)
        {

            if (str == null)
            {
                return str;
            }
            str = str.Replace("{EditorRootPath}", EditorRootPath);
            str = str.Replace("{ScriptsRootPath}", ScriptsRootPath);
            return str;
        }
        public static List<string> FixStrList(List<string> list)
        {
            if (list == null)
            {
                return list;
            }
            for (int i = 0; i < list.Count; i++)
            {
                string s = list[i];
                s = FixString(s);
                list[i] = s;
            }
            return list;
        }
       

        public static bool isDebugVersion
        {
            get { return strDebug.ToUpper() == "TRUE"; }
        }





    }
}
