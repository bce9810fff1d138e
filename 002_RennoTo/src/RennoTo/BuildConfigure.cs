/*
 * Holds the editor settings for building bundles: absolute source, destination and scene roots,
 * plus a map of build tasks keyed by folder name. Load reads a saved JSON file, or falls back to
 * the constructor's defaults when the file is missing or cannot be parsed. It then calls PostLoad,
 * which turns the saved relative paths back into absolute ones under Application.dataPath.
 * SaveConfig does the reverse before it serializes. CreateTasks scans the source root's immediate
 * subfolders, and the other methods adjust the resulting tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RennoTo;
using RennoTo.Util;
using UnityEngine;

namespace RennoTo
{
	public  class BuildConfigure : BaseConfigure
	{
		/// <summary>
		/// The source root path.
		/// </summary>
		public string relative_srcPath;
		public string relative_destPath;
		public string relative_scenePath;
		public string relative_otaPath;

		public string scenePath;

		public string sourceRootPath;
		public string destRootPath;

		public bool inVersionFolder;

		/// <summary>
		/// TaskDic
		/// 
		/// 资源打包任务(AssetBundle )根目录子文件列表.
		/// 1、 路径相对于DataPath 的相对路径. 如 Art/lib 
		/// 2、 不加载其它待依赖的目录下的小写文件.
		/// </summary>
		public Dictionary<String, BuildTask> taskDic = new Dictionary<string, BuildTask> ();

		public BuildConfigure ()
		{
			sourceRootPath = Path.Combine (Application.dataPath, "Art");
			destRootPath = Path.Combine (Application.dataPath, "StreamingAssets/bundle");

			scenePath = Path.Combine (Application.dataPath, "ArtScene");

		}

		/// <summary>
		/// Entries that are not directories are skipped. An existing task with the same folder name
		/// is reused, so fields such as isBaseRefer survive a rescan, and every task found goes
		/// into newDic.
		/// </summary>
		protected void AddTaskWithList (string[] fnList, Dictionary<string, BuildTask> newDic, bool isSceneTask)
		{
			BuildTask task;
			string name;
			foreach (var fn in fnList) {
				// 判断是否为目录 
				if (!Directory.Exists (fn))
					continue;

				name = BuildTask.GetPathName (fn);
				if (taskDic.ContainsKey (name)) {
					task = taskDic [name];
				} else {
					task = new BuildTask ();
					taskDic [name] = task;
				}

				if (task.version == null) {
					task.version = ver_prefix + "_";
				}
				task.isSceneTask = isSceneTask;
				task.Update (fn, destRootPath);
				newDic [name] = task;
			}

		}

		/// <summary>
		/// Because taskDic is replaced by newDic at the end, a folder that no longer exists under
		/// the source root drops out of the map; if the source root is missing, the map becomes
		/// empty.
		/// </summary>
		public void CreateTasks (bool reGen = false)
		{
			string[] fnList;

			Dictionary<string, BuildTask> newDic = new Dictionary<string, BuildTask> ();
			if (reGen) {
				taskDic = new Dictionary<string, BuildTask> ();
			}

			//读取需要打包Bundle的资源目录
			if (Directory.Exists (sourceRootPath)) {
				fnList = Directory.GetFileSystemEntries (sourceRootPath);
				AddTaskWithList (fnList, newDic, false);
			}

			taskDic = newDic;
		}

		/// <summary>
		/// With no names given, every task is changed; names that are not keys in taskDic are
		/// ignored.
		/// </summary>
		public void SetBaseRefer (bool isRefer, params string[] list)
		{
			BuildTask task;
			if (list.Length == 0) {
				KDebug.Log ("set all...");
				foreach (var it in taskDic) {
					it.Value.isBaseRefer = isRefer;
				}
			} else {
				foreach (var str in list) {
					if (taskDic.TryGetValue (str, out task)) {
						task.isBaseRefer = isRefer;
					}
				}
			}
		}

		public void UpdateTaskPath (string src, string dest)
		{
			foreach (var it in taskDic) {
				it.Value.Update (src, dest);
			}

		}

		#region implemented abstract members of BaseConfigure

		/// <summary>
		/// An empty or missing relative path keeps the absolute default set by the constructor; the
		/// inherited plat falls back to "ios".
		/// </summary>
		public void PostLoad ()
		{
			if (!string.IsNullOrEmpty (relative_srcPath)) {
				sourceRootPath = Path.Combine (Application.dataPath, relative_srcPath);
			}

			if (!string.IsNullOrEmpty (relative_destPath)) {
				destRootPath = Path.Combine (Application.dataPath, relative_destPath);
			}

			if (!string.IsNullOrEmpty (relative_scenePath)) {
				scenePath = Path.Combine (Application.dataPath, relative_scenePath);
			}

			if (string.IsNullOrEmpty (plat)) {
				plat = "ios";
			}
		}

		#endregion

		/// <summary>
		/// The relative paths are recomputed first, so the JSON always matches the current absolute
		/// roots; any failure is only logged, and the file may then be left unwritten.
		/// </summary>
		public void SaveConfig ()
		{
			try {
				KDebug.Log ("destRootPath:{0}  dataPath:{1}",
					destRootPath, Application.dataPath);

				relative_srcPath = KFileUtil.GetRelativePath (sourceRootPath, Application.dataPath);
				relative_destPath = KFileUtil.GetRelativePath (destRootPath, Application.dataPath);

				relative_scenePath = KFileUtil.GetRelativePath (scenePath, Application.dataPath);

				var text = KJSON.Serialize (this, true);

				KFileMgr.CreateFileNeedDirectory (saveFilePath);

				KDebug.Log ("Save to :{0}", saveFilePath);

				File.WriteAllText (saveFilePath, text);

			} catch (Exception ex) {
				Debug.Log ("Save Config:" + ex);
			}
		}

		/// <summary>
		/// Example: the default name reads Standard Assets/Editor/saved/bundle_build_default.json
		/// under the data folder; the same path is kept as the save target even when the file did
		/// not exist.
		/// </summary>
		public static BuildConfigure Load (string name = "default")
		{
			string path = Path.Combine (Application.dataPath,
				              "Standard Assets/Editor/saved/bundle_build_" + name + ".json");

			BuildConfigure ret = null;
			if (File.Exists (path)) {
				try {
					var text = File.ReadAllText (path);
					ret = KJSON.Deserialize<BuildConfigure> (text);
               

				} catch (Exception ) {
					ret = null;
				}

			}



			if (ret == null) {
				ret = new BuildConfigure ();
			}

			ret.SetFileName (path);
			ret.PostLoad ();
			return ret;
		}

	}
}
