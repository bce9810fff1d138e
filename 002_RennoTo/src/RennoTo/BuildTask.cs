/*
 * Describes one asset folder to be built into a bundle. Update records the source folder and
 * destination root and takes the bundle name from the folder's last path segment. It also resets
 * version to tmp_version and, for scene tasks, collects the top-level .unity files.
 * GetDestFullName joins the destination root with that name.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace RennoTo
{

	/// <summary>
	/// 资源打包任务(AssetBundle ) 任务基本属性业务类.
	/// 根目录子文件列表的每一个子文件.
	/// </summary>
	public class BuildTask
	{
		public string name;
		public bool isSceneTask;
		public bool isBaseRefer;
        
		protected string _srcPath;
		protected string _destPath;

		protected List<string> sceneList;

		/// <summary>
		/// 任务版本, 该参数视具体打包情况来定义
		/// </summary>
		public string version = string.Empty;
		public string tmp_version = string.Empty;

		public bool enable = true;

		public BuildTask ()
		{

		}

		public List<string> GetSceneList ()
		{
			if (sceneList == null) {
				sceneList = new List<string> ();
			}

			return sceneList;
		}

		public string GetSrcPath ()
		{
			return _srcPath;
		}

		public string GetDestPath ()
		{
			return _destPath;
		}

		public string GetDestFullName ()
		{
			return Path.Combine (_destPath, name);
		}

		public void Update (string path, string destPath)
		{
			_srcPath = path;
			_destPath = destPath;

			name = GetPathName (path);
			version = tmp_version;

			if (isSceneTask) {
				sceneList = new List<string> ();
				// Only the folder's own .unity files are listed, not subfolders; any error is
				// swallowed, leaving the list with whatever was added before it.
				try {
					string[] sceneFiles = Directory.GetFiles (path, "*.unity");
					foreach (var fs in sceneFiles) {
						this.sceneList.Add (KFileUtil.GetRelativeProjectPath (fs));
					}
				} catch (Exception) {
                    
				}
			}
		}

		/// <summary>
		/// Example: "/project/Assets/Art/lib" gives "lib".
		/// </summary>
		public static string GetPathName (string path)
		{
			DirectoryInfo info = new DirectoryInfo (path);
			return info.Name;
		}
	}
}
