/*
 * Static helpers for the bundle build pipeline. One group works on a BuildConfigure and its flat
 * task map: it compresses built bundles by timestamp, marks tasks needing a rebuild, stamps
 * time-based versions and writes fileIndex.json. The other group works on an OTAConfigure and
 * walks its BTask tree recursively. That group decides compression and versions from MD5 values
 * recorded in previously saved indices, and it also writes update.json with the per-file
 * comparison results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using RennoTo.Util;
using UnityEngine;

namespace RennoTo
{
	public  class BundleUtil
	{
		private const string MAIN_ASSET_FN = "index.txt";
		private const string BUILD_TEMP = "AAA_BUILD_TEMP";

		/// <summary>
		/// The "Assets/" prefix and last suffix are removed first. With indexFolder the name gets
		/// "_index.txt" appended; otherwise "/index.txt" is added and the path is flattened by
		/// Dirs2FileName. The result lies under the AAA_BUILD_TEMP folder in the data path.
		/// </summary>
		public static string GetIndexPath (string path, bool indexFolder = false)
		{
			string tPath = Path.Combine (Application.dataPath, BUILD_TEMP);

			path = path.Replace ("Assets/", string.Empty);
			path = KFileUtil.RemoveLastSuffix (path);

			if (indexFolder) {
				path = path + "_index.txt";
			} else {
				path = KFileUtil.Dirs2FileName (path + "/index.txt");
			}

			tPath = Path.Combine (tPath, path);

			return tPath;
		}


		public static void ZipConfigure (BuildConfigure config)
		{
			string skpath = config.destRootPath;

			string destPath = config.zipPath;

			string[] buildFiles = Directory.GetFiles (skpath, "*"  + KFileMgr.BUNDLE_SUFFIX, 
				                      SearchOption.AllDirectories);

			if (string.IsNullOrEmpty (config.zipPath)) {
				Debug.Log ("zipPath null  skipped zip");
				return;
			}

			string newFileName, fileName, tid;

			BuildTask task;

			// Each bundle's path relative to the destination root, minus its last suffix, must
			// match a task key, otherwise it is skipped. The copy goes into zipPath, or into a
			// subfolder named after the task's tmp_version when inVersionFolder is set.
			foreach (string fn in buildFiles) { 
				fileName = KFileUtil.GetRelativePath (fn, skpath);
				tid = KFileUtil.RemoveLastSuffix (fileName);
				if (config.taskDic.TryGetValue (tid, out task)) {
					if (config.inVersionFolder) {
						newFileName = Path.Combine (destPath, task.tmp_version);
					} else {
						newFileName = destPath;
					}
				} else {
					continue;
				}

				newFileName = Path.Combine (newFileName, fileName) + KFileMgr.COMPRESS_SUFFIX;

				// Compression is redone only when the compressed copy is missing or was written
				// before the bundle.
				if (!File.Exists (newFileName) || 
				    (File.GetLastWriteTime (newFileName) - File.GetLastWriteTime (fn)).TotalSeconds < 0) {
					Debug.Log ("Compress :" + fn + " \n To:" + newFileName);
					KFileMgr.CompressFile (fn, newFileName, true);
				} else {
					Debug.Log ("NoNeed Compress :" + fn + " \n To:" + newFileName);
					
				}
			}
			
		}

		/// <summary>
		/// 根据文件时间检测task是否需要重新build (供开发阶段build 暂时使用)
		/// </summary>
		/// <param name="task">Task.</param>
		public static void CheckTaskNeedUpdate (BuildTask task)
		{
			string destPath = task.GetDestFullName () + KFileMgr.BUNDLE_SUFFIX;

			task.enable = false;

			if (task.isBaseRefer || !File.Exists (destPath)) {
				task.enable = true;
				return;
			}
			
			DateTime lastModified;
			DateTime lastModifiedBuild = File.GetLastWriteTime (destPath);
			string[] allRes = Directory.GetFiles (task.GetSrcPath (), "*.*",
				SearchOption.AllDirectories);

			foreach (string path in allRes) {
				if (KFileMgr.FilterBundleFileName (path, KFileMgr.FILTER_NAME)) {
					continue;
				}

				lastModified = File.GetLastWriteTime (path);
				if ((lastModified - lastModifiedBuild).TotalSeconds > 0) {
					task.enable = true;
					return;
				}
			}
		}
	



	
		public static string GenVersion (string pre)
		{
			return pre + "_" + KFileUtil.GenTimeVersion ();
		}

		public static void GenTaskVersion (BuildConfigure config, BuildTask task)
		{
			task.tmp_version = config.ver_prefix + "_" + KFileUtil.GenTimeVersion ();
		}

		/// <summary>
		/// With selected true, only enabled tasks get a new tmp_version; otherwise every task does.
		/// </summary>
		public static void GenVerWithConfig (BuildConfigure config, bool selected)
		{
			foreach (var dit in config.taskDic) {
				if (!selected || dit.Value.enable)
					GenTaskVersion (config, dit.Value);
			}

		}

		/// <summary>
		/// isBuildIn picks the built-bundle root or zipPath. localVersionWithBuildIn false flips
		/// whether the build-in version is written. Example: isBuildIn false and
		/// localVersionWithBuildIn false still fill both buildIn_version and remote_version.
		/// </summary>
		public static void GenFileIndex2 (BuildConfigure config, bool isBuildIn = true, bool localVersionWithBuildIn = true)
		{
			List<KFile> list = new List<KFile> ();
			KFile file;
			string srcPath = string.Empty;
			bool versionBuildIn = isBuildIn;

			if (!localVersionWithBuildIn) {
				versionBuildIn = !versionBuildIn;
			}

			if (isBuildIn) {
				srcPath = config.destRootPath;
			} else {
				srcPath = config.zipPath;
			}

			if (string.IsNullOrEmpty (srcPath))
				return;

			string[] buildFiles = Directory.GetFiles (srcPath, "*.unity3d*", 
				                      SearchOption.AllDirectories);

			string ext;
			bool iscompressed;
			string ffn, nfn;

			BuildTask task;

			foreach (var dic in config.taskDic) {
				nfn = dic.Key;
				task = dic.Value;

				ext = nfn + KFileMgr.BUNDLE_SUFFIX;

				if (config.inVersionFolder && !isBuildIn) {
					ffn = Path.Combine (srcPath, task.tmp_version);
				} else {
					ffn = srcPath;
				}

				iscompressed = false;
				ffn = Path.Combine (ffn, ext);

				file = new KFile ();

				// The uncompressed and compressed sizes are recorded independently; a task with
				// neither file on disk is left out of the index.
				if (File.Exists (ffn)) {
					FileInfo info2 = new FileInfo (ffn);
					file.unzipSize = info2.Length;
				}

				if (File.Exists (ffn + KFileMgr.COMPRESS_SUFFIX)) {
					FileInfo info = new FileInfo (ffn + KFileMgr.COMPRESS_SUFFIX);
					
					file.zipSize = info.Length;
					
					iscompressed = true;
				}

				if (!File.Exists (ffn) && !iscompressed)
					continue;

				file.compressed = iscompressed;
				file.name = ext;

				file.id = nfn;

				if (versionBuildIn) {
					file.buildIn_version = file.remote_version = task.tmp_version;
				} else {
					file.remote_version = task.tmp_version;
				}

				list.Add (file);
			}

			KFileMgr.SaveFileIndex (list, Path.Combine (srcPath, "fileIndex.json"));
		}

		/// <summary>
		/// Previously saved indices are loaded first, because GenKFile compares each current bundle
		/// with them. Nothing is written when the chosen root is empty.
		/// </summary>
		public static void GenFileIndex2 (OTAConfigure config, bool isBuildIn)
		{
			List<KFile> list = new List<KFile> ();

			List<TaskFileCompareResult> resultList = new List<TaskFileCompareResult> ();

			string fileListPath = string.Empty;

			config.LoadFileIndex ();

			if (isBuildIn) {
				fileListPath = config.destPath;
			} else {
				fileListPath = config.zipPath;
			}

			if (string.IsNullOrEmpty (fileListPath))
				return;

			config.LoadFileIndex ();

			GenFileIndex2 (config, config.task, list, resultList, isBuildIn);

			KFileMgr.SaveFileIndex (list, Path.Combine (fileListPath, "fileIndex.json"));

			KFileMgr.SaveObjectToFile (resultList, Path.Combine (fileListPath, "update.json"));

		}

		/// <summary>
		/// Only leaves produce entries, and only when their bundle exists; a comparison result is
		/// added only when GenKFile created one for a changed MD5.
		/// </summary>
		private static void GenFileIndex2 (OTAConfigure config, BTask task, List<KFile> fList
		                                   , List<TaskFileCompareResult> cList ,bool isBuildIn)
		{
			if (task.macroTask) {
				foreach (var it in task.subTask) {
					GenFileIndex2 (config, it.Value, fList, cList, isBuildIn);
				}
			} else {
				TaskFile file =  config.GenKFile (task, isBuildIn);
				if (file != null) {
					fList.Add (file);
					TaskFileCompareResult result = file.GetResult ();
					if (result != null) {
						cList.Add (result);
					}
				}
			}
		}


		/// <summary>
		/// Returns right after starting the thread. Exceptions from ZipOTA are logged, and cb then
		/// runs on that worker thread whether the zip succeeded or not.
		/// </summary>
		public static void ThreadZipOTA(OTAConfigure config, BTask task = null,Action cb = null)
		{
			KDebug.Log (KFileMgr.AppDataPath);
			System.Threading.Thread thh = new System.Threading.Thread(() =>{
						KDebug.Log("thread........");
						try {
							ZipOTA(config,task);
						} catch (Exception ex) {
							KDebug.LogError(ex.ToString());
						}

						if (cb != null) {
							cb();
						}
					});

			thh.Start();
		}


		/// <summary>
		/// Called without a task, it loads the saved indices and starts from the root. A leaf is
		/// compressed when the zip is missing, when either index lacks its id, or when the two
		/// indices record different uncompressed MD5 values. The decision therefore rests on
		/// recorded index entries rather than on hashing the current file.
		/// </summary>
		public static void ZipOTA (OTAConfigure config, BTask task = null)
		{
			if (task == null) {
				config.LoadFileIndex ();
				task = config.task;
			}

			if (task.macroTask) {
				foreach (var it in task.subTask) {
					ZipOTA (config, it.Value);
				}
			} else {
                
				string srcFilePath = config.GetBundleName (task, true);
				string destFilePath = config.GetBundleName (task, false);

				if (!File.Exists (srcFilePath))
					return;

				string id = config.GetBunldeId (task);

				TaskFile file = config.GetTaskFile (id, true);
				TaskFile fileZip = config.GetTaskFile (id, false);

				if (!File.Exists (destFilePath) || fileZip == null
					|| file == null || file.unzipmd5 != fileZip.unzipmd5) {
					KDebug.Log ("zip  {0}  to {1}", srcFilePath, destFilePath);

					KFileMgr.CompressFile (srcFilePath, destFilePath, true);
				} else {
					KDebug.Log ("No Need : {0}", id);
				}
			}
		}
	}
}
