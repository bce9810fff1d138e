using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using RennoTo.Util;

namespace RennoTo{
	public class KFileUtil{

		public KFileUtil(){
		}
		//path : is absolute path or relative path to the project path
		public static string GetFullPathWithRelativeProjectPath(string path) {
			// Only surrounding whitespace is removed. A leading "/" or any ":" (a drive letter)
			// counts as absolute and is returned unchanged.
			path = path.Trim ();
			if(path.StartsWith("/")||path.Contains(":")){
				return path;
			}
			path = Path.Combine(GetProjectPath(),path);
			return path;
		}

		//  path is the abs path of file or directory, curPath is the abs path of a directory
		public static string GetRelativePath(string absPath, string curPath) {
			string rp=null;
			try{
				// A relative absPath makes the Uri constructor throw, and the empty catch then
				// turns any failure into a null result.
				var uri = new Uri(absPath);
				// The trailing "/." makes the base Uri treat curPath as a directory, so the result
				// is relative to curPath itself rather than to its parent.
				var baseUri = new Uri(curPath + "/.");
				rp= Uri.UnescapeDataString(baseUri.MakeRelativeUri(uri).ToString());
			}catch(Exception){
			}
			return rp;
		}
		// this relation is like this: path/../../dir/..
		// in this case, lv  is 0
		// lv = 1 is the level that before dir
		public static string GetParentDir(string dir, int lv=1){
			// Returns null when dir does not exist, so callers must check for null.
			if (!Directory.Exists(dir)) return null;
			string add = "/";
			for (int i = 0; i < lv; i++) {
				add += "../";
			}
			// GetParent of "dir/../" names the parent of dir. For example lv=1 on "/a/b" builds
			// "/a/b/../" and gives "/a".
			string d = Directory.GetParent (dir+add).FullName;
			return d;
		}

		public static string GetRelativeProjectPath(string absPath) {
			string p = GetProjectPath ();		
			return GetRelativePath (absPath, p);
		}

		public static string GetRelativeDataPath(string absPath) {
			return GetRelativePath (absPath, Application.dataPath);
		}

		public static string GetProjectPath(){
			//Application.DataPath return /Xxx/Assets in Unity3D
			//2013/9/7 ,DataPath return always /xxxx/Resources, so change it to GetParent
			return GetParentDir (Application.dataPath);
		}

		//KFileUtil.RemoveLastSuffix("/dir1/dir2/file.txt.unity3d") return "/dir1/dir2/file.txt"
		//KFileUtil.RemoveLastSuffix("/dir1/dir2/bbb.txt/xxxx") return "/dir1/dir2/bbb"
		public static string RemoveLastSuffix(string fn){
			// Only a dot at index 0 is kept. A dot inside a directory name also counts, so the
			// path is cut there, as the second example above shows.
			int last = fn.LastIndexOf (".");
			if (last>0) return fn.Substring (0, last);
			return fn;
		}
		//KFileUtil.GetFileName("Path/test/xxfile.ext"); return "xxfile.ext"
		public static string GetFileName(string fn){
			// Only the platform separator is searched, so on Windows a "/" in fn is not treated as
			// a split point.
			int last = fn.LastIndexOf(Path.DirectorySeparatorChar);
			if(last >= 0){
				return fn.Substring(last+1);
			}
			return fn;
		}
		public static string Dirs2FileName(string path){
			return path.Replace('/','_').Replace('\\','_');
		}

		// make version with time : like yyMMdd-hhmm
		public static string GenTimeVersion(){
			// HH gives a 24-hour clock, so 14:05 on 7 Sep 2024 becomes "240907-1405".
			return DateTime.Now.ToString ("yyMMdd-HHmm");
		}

		public static void EmptyFolder(string path) {
			if (Directory.Exists (path)) {
				string[] dirInfos = Directory.GetFileSystemEntries (path);
				foreach (string info in dirInfos) {
					if(File.Exists(info)) {
						File.Delete(info);
					} else {
						// Any entry that is not a file is treated as a directory and deleted
						// recursively with its whole content.
						Directory.Delete(info, true);
					}
				}
			}
		}

		///	During path enumeration, list empty folders.  
		public static string[] GetEmptyFolder(string path,string[] whiteList=null,string[] blackList=null){
			List<string> list = new List<string> ();
			CheckDirISEmpty (path, list, whiteList, blackList);
			return list.ToArray ();
		}
		public static string GetBundleKey(string path) {
			// This cuts at the first dot, not the last, so "a.txt.unity3d" becomes "a". A dot in a
			// directory name cuts there too.
			int last = path.IndexOf (".");
			if (last >= 0) {
				path = path.Substring (0, last);
			}
			return path;
		}
		/// <summary>
		/// A folder counts as empty when it holds only blacklisted entries or empty subfolders. A
		/// whitelisted entry always makes it non-empty. Empty subfolders are added before their
		/// parents.
		/// </summary>
		protected static bool CheckDirISEmpty(string path, List<string> list, string[] whiteList, string[] blackList){
			bool ret = true;
			string[] entries = Directory.GetFileSystemEntries(path);
			foreach (string entry in entries) {
				if(IsInList(entry,whiteList)){
					ret = false;
				}else if(IsInList(entry,blackList)){
					continue;
				}else if (Directory.Exists (entry)) {
					if (!CheckDirISEmpty (entry, list, whiteList, blackList)){
						ret = false;
					}
				} else {
					ret = false;
				}
			}
			if (ret){
				list.Add (path);
			}
			return ret;
		}
		protected static bool IsInList(string path, string[] list){
			if (list == null || list.Length ==0) return false;
			foreach (string item in list) {
				// The match is a case-insensitive suffix, so "meta" also matches "xmeta".
				if (path.ToLower().EndsWith(item.ToLower ())) {
					return true;
				}
			}
			return false;
		}
		// Unzip all files in sp folder to dp
		public static int UnzipFolder(string sP, string dP, string fsearch="*.unity3d.cz"){
			string[] fns = Directory.GetFileSystemEntries (sP,fsearch);
			string d, dfn;
			int errC = 0;
			foreach (string fn in fns) {
				d= GetFileName(fn);
				// Only the last extension is dropped, so "a.unity3d.cz" is written out as
				// "a.unity3d".
				d = RemoveLastSuffix (d);
				dfn =  Path.Combine(dP,d);
				// A read failure here sits outside the try, so it stops the whole loop instead of
				// adding to errC.
				byte[] bts = File.ReadAllBytes (fn);
				try{
					KFileMgr.DecompressToDisk (bts, dfn);
				}catch(Exception e){
					KDebug.LogError("zip {0}  exception:\n{1}",fn,e.ToString()); 
					errC++;
				}
			}
			return errC;
		}
		// compare the md5 of files with the same name in p1 and p2
		public static int CompareFolder(string p1, string p2, string fsearch="*.unity3d*"){
			string[] fns = Directory.GetFileSystemEntries (p1,fsearch);
			string d, dfn;
			int errC = 0;
			foreach (string fn in fns) {
				d= GetFileName(fn);
				// Files are matched by name only. A file missing in p2 is compared against
				// whatever GetFileMD5 returns for that path.
				dfn =  Path.Combine(p2,d);
				if(KUtil.GetFileMD5(fn) != KUtil.GetFileMD5(dfn)){
					KDebug.LogError("{0} file not equal",GetFileName(fn));
					errC++;
				}
			}
			return errC;
		}
	}

}
