/*
 * Configures over-the-air packaging: a BTask tree rooted at otaPath, a destination for built
 * bundles, and zipPath for compressed copies. ReLoad, run by PostLoad and PreSave, rebuilds the
 * tree and passes the previous one in, so flags and versions carry over. LoadFileIndex loads the
 * fileIndex.json saved under each root. GenKFile compares the current bundle hashes with those
 * entries and either keeps the saved version or assigns currentNewVersion.
 */
using System;
using System.IO;
using RennoTo.Util;

namespace RennoTo
{
	public class OTAConfigure : BaseConfigure
	{
		public bool useSimpleID = false;
		public string destPath;

		public string otaPath;
		public BTask task;

		BTask lastTask = null;

		public string currentNewVersion = null;

		public OTAConfigure ()
		{
			otaPath = UnityEngine.Application.dataPath + "/ArtOTA";
		}

		TaskFile[] buildInList = null;
		TaskFile[] zipList = null;

		public void AutoCheck ()
		{
			task.AutoCheckWithDest (destPath);
		}

		public void UpdateCurNewVersion ()
		{
			currentNewVersion = ver_prefix + "_" + KFileUtil.GenTimeVersion ();
		}

		protected override void PostLoad ()
		{
			base.PostLoad ();
			if (ver_prefix == null)
				ver_prefix = string.Empty;

			UpdateCurNewVersion ();
			ReLoad ();
		}

		/// <summary>
		/// The old tree's auto-update is switched off so it no longer rebuilds itself when its
		/// flags change, and it is only read while the new tree merges from it.
		/// </summary>
		public void ReLoad ()
		{
			lastTask = task;

			if (lastTask != null) {
				lastTask.SetAutoUpdateMacro (false);
			}

			UpdateCurNewVersion ();

			task = new BTask ();
			string path = KFileUtil.GetRelativeDataPath (otaPath);
			task.LoadByPath (path, lastTask, true);

			task.SetAutoUpdateMacro (true);

		}

		/// <summary>
		/// The task path minus its last suffix is flattened into one file name, which gets the
		/// bundle suffix, plus the compress suffix for the non-build-in copy.
		/// </summary>
		public static string  GetTaskFileName (BTask task, string destPath, bool isBuildIn = true)
		{
			string fileName = KFileUtil.RemoveLastSuffix (task.path);
			fileName = KFileUtil.Dirs2FileName (fileName);

			if (isBuildIn) {
				fileName = Path.Combine (destPath, fileName) + KFileMgr.BUNDLE_SUFFIX;
			} else {
				fileName = Path.Combine (destPath, fileName) + KFileMgr.BUNDLE_SUFFIX + KFileMgr.COMPRESS_SUFFIX;
			}

			return fileName;
		}

		public string GetBundleName (BTask task, bool isBuildIn = true)
		{
			return GetTaskFileName (task, isBuildIn?destPath:zipPath, isBuildIn);
		}

		/// <summary>
		/// With useSimpleID, only the last name part is kept, so ids are unique only when those
		/// names are; GetTaskFile returns the first entry that matches.
		/// </summary>
		public string GetBunldeId(BTask task)
		{
			string id = KFileUtil.RemoveLastSuffix (task.path);

			if(useSimpleID)
			{
				id = KFileUtil.GetFileName(id);
			}

			return id;
		}


		/// <summary>
		/// The callback runs on every node along the path, so each ancestor also becomes a
		/// non-scene macro task. isScene is cleared before macroTask is set, so a rebuild triggered
		/// by the second setter does not take the scene branch.
		/// </summary>
		public void MacroTask (string path, bool forchild = false)
		{
			BTask task = GetTask (path, (t) => {
				t.isScene = false;
				t.macroTask = true;
			});

			if (task != null && forchild) {
				foreach (var item in task.subTask) {
					item.Value.isScene = false;
					item.Value.macroTask = true;
				}
			}

		}

		/// <summary>
		/// With forchild, only the direct children become scene tasks and the named task itself is
		/// left unchanged.
		/// </summary>
		public void SceneTask (string path, bool forchild = false)
		{
			BTask task  = GetTask (path);
			if (task != null) {
				if (forchild) {
					foreach (var item in task.subTask) {
						item.Value.isScene = true;
					}
				} else {
					task.isScene = true;
				}
			}
		}


		/// <summary>
		/// The first path segment always maps to the root task, whatever its text. Example:
		/// "ArtOTA/ui" gives root.subTask["ui"]; any missing segment makes the result null.
		/// </summary>
		public BTask GetTask (string path, Action<BTask> cb = null)
		{
			if (string.IsNullOrEmpty (path))
				return null;

			string[] paths = path.Split (new char[] { '/' });

			BTask t = null;

			for (int i = 0; i < paths.Length; i++) {
				if (i == 0) {
					t = task;
				} else {
					t.subTask.TryGetValue (paths [i], out t);
				}

				if (cb != null && t != null) {
					cb (t);
				}

				if (t == null) {
					break;
				}
			}
			return t;
		}

		/// <summary>
		/// Macro tasks and missing bundles give null. The MD5 of the current file is compared with
		/// the saved entry, and a mismatch creates a comparison result and sets the version to
		/// currentNewVersion.
		/// </summary>
		public TaskFile GenKFile (BTask task, bool isBuildIn = false)
		{
			if (task.macroTask)
				return null;

			string filepath = GetBundleName (task, isBuildIn);

			if (!File.Exists (filepath)) {
				KDebug.Log ("File :{0} Not Exist!", filepath);
				return null;
			}

			TaskFile file = new TaskFile ();
			file.id = GetBunldeId (task);

			TaskFile saveFile = GetTaskFile (file.id, isBuildIn);

			file.compressed = !isBuildIn;

			if (isBuildIn) {
				file.name = KFileUtil.GetRelativePath (filepath, destPath);
				file.unzipmd5 = KUtil.GetFileMD5 (filepath);
			} else {
				file.zipmd5 = KUtil.GetFileMD5 (filepath);
				file.name = KFileUtil.GetRelativePath (filepath, zipPath);
			}

			if (file.name.EndsWith (KFileMgr.COMPRESS_SUFFIX)) {
				file.name = KFileUtil.RemoveLastSuffix (file.name);
			}


			TaskFileCompareResult result = null; 


			if(!file.Md5Equal(saveFile, isBuildIn?FileType.BuildIn:FileType.Remote)) {
				result = new TaskFileCompareResult();
				task.version = currentNewVersion;
				file.SetTFRes(result);
			}

			FileInfo info = new FileInfo (filepath);
			// An uncompressed MD5 equal to the saved one restores the saved remote version. An
			// unchanged bundle therefore keeps its old version, and a changed one gets the new
			// prefix_time version.
			if (isBuildIn) {
				if (saveFile != null && file.unzipmd5 == saveFile.unzipmd5) {
					task.version = saveFile.remote_version;
				} 

				file.buildIn_version = file.remote_version = task.version;

				file.unzipSize = info.Length;
			} else {
				file.remote_version = task.version;
				file.zipSize = info.Length;

				saveFile = GetTaskFile (file.id, true);
				if (saveFile != null) {
					file.unzipmd5 = saveFile.unzipmd5;
					file.unzipSize = saveFile.unzipSize;
				}

				saveFile = GetTaskFile (file.id, false);
				if (saveFile != null && file.unzipmd5 == saveFile.unzipmd5) {
					task.version = file.remote_version = saveFile.remote_version;
				}
			}

			if(result != null)
				result.CopyFrom(file, saveFile, isBuildIn);

			return file;
		}



		/// <summary>
		/// A missing or unreadable file gives a null list, and lookups against it return null; a
		/// null root leaves the earlier list untouched.
		/// </summary>
		public void LoadFileIndex ()
		{
			UpdateCurNewVersion ();

			string fileListPath;
			if (destPath != null) {
				fileListPath = Path.Combine (destPath, "fileIndex.json");
				buildInList = LoadTaskFile (fileListPath);
			}

			if (zipPath != null) {
				fileListPath = Path.Combine (zipPath, "fileIndex.json");
				zipList = LoadTaskFile (fileListPath);
			}
		}

		/// <summary>
		/// currentNewVersion is regenerated on every lookup; the search is linear and returns the
		/// first matching id.
		/// </summary>
		public TaskFile GetTaskFile (string id, bool isBuildIn)
		{
			UpdateCurNewVersion ();

			TaskFile[] files; 
			if (isBuildIn) {
				files = buildInList;
			} else {
				files = zipList;
			}

			if (files == null)
				return null;
			foreach (var file in files){
				if (file.id == id)
					return file;
			}

			return null;
		}

		protected TaskFile[] LoadTaskFile (string path)
		{
			try {
				if (File.Exists (path)) {
					var text = File.ReadAllText (path);
					return KJSON.Deserialize<TaskFile[]> (text);
				}

			} catch (Exception ) {

			}
			return null;
		}

		#region implemented abstract members of BaseConfigure

		/// <summary>
		/// The tree is rebuilt from disk right before saving, merging in the current flags.
		/// </summary>
		protected override void PreSave ()
		{
			base.PreSave ();

			ReLoad ();
		}
		#endregion
	}
}
