using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;
using RennoTo.Util;
using UnityEngine;

namespace RennoTo
{
	public class KFileMgr
	{
		public const string BUNDLE_SUFFIX = ".unity3d";
		public const string COMPRESS_SUFFIX = ".cz";

		/// <summary>
		/// Unity's meta files and the operating system's folder litter: skipped as bundle
		/// sources (FILTER_NAME) and not counted as a folder's content (EMPTY_NAME).
		/// </summary>
		public static readonly string[] FILTER_NAME = { ".meta", ".DS_Store", "Thumbs.db", "desktop.ini" };
		public static readonly string[] EMPTY_NAME = FILTER_NAME;

		public KFileMgr ()
		{
		}

		public static string AppDataPath {
			get {
				return Application.dataPath;
			}
		}

		/// <summary>
		/// True when name, a file name or a path, ends with an entry of list, ignoring case.
		/// </summary>
		public static bool FilterBundleFileName (string name, string[] list)
		{
			foreach (string item in list) {
				if (name.ToLower ().EndsWith (item.ToLower ())) {
					return true;
				}
			}
			return false;
		}

		public static void CreateFileNeedDirectory (string path)
		{
			string dir = Path.GetDirectoryName (path);
			if (!string.IsNullOrEmpty (dir) && !Directory.Exists (dir)) {
				Directory.CreateDirectory (dir);
			}
		}

		/// <summary>
		/// zlib-compresses src into dest; needDirectory creates dest's folder first.
		/// </summary>
		public static void CompressFile (string src, string dest, bool needDirectory)
		{
			byte[] bytes = ZlibStream.CompressBuffer (File.ReadAllBytes (src));
			if (needDirectory) {
				CreateFileNeedDirectory (dest);
			}
			File.WriteAllBytes (dest, bytes);
		}

		public static void DecompressToDisk (byte[] bytes, string dest)
		{
			bytes = ZlibStream.UncompressBuffer (bytes);
			CreateFileNeedDirectory (dest);
			File.WriteAllBytes (dest, bytes);
		}

		public static void SaveFileIndex (List<KFile> list, string path)
		{
			SaveObjectToFile (list, path);
		}

		public static void SaveObjectToFile (object obj, string path)
		{
			CreateFileNeedDirectory (path);
			File.WriteAllText (path, KJSON.Serialize (obj, true));
		}
	}
}
