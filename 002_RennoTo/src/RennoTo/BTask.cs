/*
 * Keeps a tree of packaging tasks that mirrors folders and files under Application.dataPath. A
 * node can be a scene task, which only collects .unity paths. It can be a macro task, whose
 * subTask map holds one child per folder entry. Otherwise it is a leaf that stands for one bundle
 * file. UpdateMacro rebuilds the children and hands each one the matching child of a previous tree
 * (mergedTask), so flags and versions carry over. AutoCheckWithDest then marks which leaves, and
 * which of their macro parents, need a new bundle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RennoTo;
using RennoTo.Util;
using UnityEngine;

namespace RennoTo
{
	/// <summary>
	/// 编辑器表现用  配置文件表现用的类
	/// </summary>
	public class BTask
	{
		/// <summary>
		/// 根目录路径 相对于 Unity3D log的 data 目录的路径
		/// </summary>
		public string path;
		/// <summary>
		/// Set by LoadByPath from whether the path names a directory under Application.dataPath;
		/// AutoCheckWithDest uses it to choose between the newest timestamp in the folder and the
		/// file's own.
		/// </summary>
		public bool isFolder;
		public string version = string.Empty;

		public bool enable = true;

		protected bool _isScene;
		protected bool _macroTask;

		/// <summary>
		/// While false, changing isScene or macroTask only stores the flag; once true, each real
		/// change rebuilds subTask through UpdateMacro.
		/// </summary>
		bool autoUpdateMacro = false;
		public List<string> sceneList;

		public Dictionary<string, BTask> subTask = new Dictionary<string, BTask> ();

		public BTask ()
		{
		}

		/// <summary>
		/// Node from an earlier tree at the same path; UpdateMacro looks up children by name in its
		/// subTask so the rebuilt children inherit their old settings.
		/// </summary>
		private BTask mergedTask = null;

		public void SetAutoUpdateMacro (bool b)
		{
			autoUpdateMacro = b;
		}

		/// <summary>
		/// A new task still has autoUpdateMacro false here, so copying flags through the setters
		/// does not rebuild anything; the single rebuild happens at the end, and only when
		/// forceUpdate is set.
		/// </summary>
		public void LoadByPath (string path, BTask task = null, bool forceUpdate = false)
		{
			isFolder = Directory.Exists (Path.Combine (Application.dataPath, path));

			this.path = path;

			if (task != null) {
				mergedTask = task;
				version = task.version;
				enable = task.enable;
				isScene = task.isScene;
				macroTask = task.macroTask;
			} else {
				macroTask = false;
			}

			if (forceUpdate) {
				UpdateMacro (true);
			}
		}

		public void AutoVersion (string pre)
		{
			UpdateVersion (pre + "_" + KFileUtil.GenTimeVersion ());
		}

		/// <summary>
		/// With enableupdate true, only enabled nodes take the new version, but recursion still
		/// descends through disabled ones: a disabled parent keeps its version while its enabled
		/// child gets v.
		/// </summary>
		public void UpdateVersion (string v, bool recursion = true,
		                           bool enableupdate = false)
		{
			if (enable || !enableupdate) {
				version = v;
			}

			if (recursion) {
				foreach (var item in subTask) {
					item.Value.UpdateVersion (v, recursion, enableupdate);
				}
			}
		}

		public void EnableAll (bool enable, bool recursion = true)
		{
			this.enable = enable;

			if (recursion) {
				foreach (var item in subTask) {
					item.Value.EnableAll (enable, true);
				}
			}
		}

		public bool macroTask {
			get {
				return _macroTask;
			}
			set {
				if (_macroTask != value) {
					_macroTask = value;
                    
					if (autoUpdateMacro) {
						UpdateMacro (true);
					}
				}
			}
		}

		public bool isScene {
			get {
				return _isScene;
			}
			set {
				if (_isScene != value) { 
					_isScene = value;
                    
					if (autoUpdateMacro) {
						UpdateMacro (true);
					}
				}  
			}
		}

		/// <summary>
		/// A macro task is enabled when at least one child is; every child is checked, with no
		/// early stop, so the whole subtree is updated. A leaf is enabled when its bundle is
		/// missing or older than its source.
		/// </summary>
		public void AutoCheckWithDest (string dest)
		{
			string fileName = OTAConfigure.GetTaskFileName (this, dest);
            
			if (macroTask) {
				enable = false;
				foreach (var it in subTask) {
					it.Value.AutoCheckWithDest (dest);
					if (it.Value.enable) {
						enable = true;
					}
				}
			} else {
				if (!File.Exists (fileName)) {
					enable = true;
				} else {
					string tpath = Path.Combine (Application.dataPath, path);

					DateTime lastModified = File.GetLastWriteTimeUtc (fileName);
					DateTime lastModified2;

					// For a folder, the newest of the directory's own write time and its files' (the
					// filtered names aside) is compared, in UTC, with the bundle's.
					if (isFolder) {
						lastModified2 = Directory.GetLastWriteTimeUtc (tpath);
						foreach (string f in Directory.GetFiles (tpath, "*.*", SearchOption.AllDirectories)) {
							DateTime ft = File.GetLastWriteTimeUtc (f);
							if (!KFileMgr.FilterBundleFileName (f, KFileMgr.FILTER_NAME) && ft > lastModified2) {
								lastModified2 = ft;
							}
						}
					} else {
						lastModified2 = File.GetLastWriteTimeUtc (tpath);
					}
                
					// Example: bundle written at 10:00 and newest source at 10:05 gives -300
					// seconds, so the task is enabled; equal times give 0 and leave it disabled.
					enable = (lastModified - lastModified2).TotalSeconds < 0;
				}
			}
		}
    
		/// <summary>
		/// The scene check runs first and returns, so a task flagged as both scene and macro is
		/// treated as a scene task with no children.
		/// </summary>
		protected void UpdateMacro (bool force = false)
		{

			if (isScene) {
				subTask.Clear ();
				sceneList = new List<string> ();
				string tpath = Path.Combine (Application.dataPath, path);

				string[] sceneFiles = Directory.GetFiles (tpath, "*.unity", SearchOption.AllDirectories);
				foreach (var fs in sceneFiles) {
					sceneList.Add (KFileUtil.GetRelativeProjectPath (fs));
				}
				return;
			}

			if (macroTask) {
				string tpath = Path.Combine (Application.dataPath, path);
             
				// If the folder is missing, the existing subTask map is left as it is.
				if (!Directory.Exists (tpath))
					return;

				string[] files = Directory.GetFileSystemEntries (tpath);

				BTask t = null;
				BTask merge = null;
				string ttfn;

				foreach (string fs in files) {
					ttfn = KFileUtil.GetFileName (fs);
					if (KFileMgr.FilterBundleFileName (ttfn, KFileMgr.EMPTY_NAME))
						continue;

					if (mergedTask != null) {
						mergedTask.subTask.TryGetValue (ttfn, out merge);
					}

					// Each child starts with this task's version, and LoadByPath then replaces it
					// with the merged child's when one was found; auto-update is switched on only
					// after loading, so loading does not trigger extra rebuilds.
					t = new BTask ();
					t.version = version;
					subTask [ttfn] = t;
					ttfn = KFileUtil.GetRelativeDataPath (fs);
					t.LoadByPath (ttfn, merge, force);
					t.SetAutoUpdateMacro (true);
				}
			} else {
				subTask.Clear ();
			}
		}
	}
}
