/*
 * Persists configuration objects as indented JSON. Load<T> reads a saved file under the Unity data
 * path, falls back to a new T when the file is missing or can't be read, then records the resolved
 * path and calls PostLoad. SaveToFile calls PreSave and writes back to that recorded path.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace RennoTo
{
	using Util;

	public class BaseConfigure
	{
		public string	ver_prefix;
		public string 	zipPath;
		public string	plat = string.Empty;

		protected string saveFilePath;

		protected virtual void PostLoad()
		{}

		protected virtual void PreSave()
		{}

		public	void	SaveToFile()
		{
			this.PreSave();
			try
			{
				string jsons = JsonConvert.SerializeObject(this, Formatting.Indented);
				KFileMgr.CreateFileNeedDirectory(saveFilePath);
				KDebug.Log("Save to :{0}", saveFilePath);
				File.WriteAllText(saveFilePath, jsons);
			}
			catch(Exception )
			{
			}
		}

		protected void	SetFileName(string fn)
		{
			saveFilePath = fn;
		}

		public	static T	Load<T>(string fn) where T : BaseConfigure, new()
		{
			T	b = null;

			// For fn "ios", this resolves to dataPath/Standard Assets/Editor/saved/ota-ios.json.
			fn = Path.Combine(UnityEngine.Application.dataPath, "Standard Assets/Editor/saved/ota-" + fn + ".json");

			try
			{
				if(File.Exists(fn))
				{
					string s = File.ReadAllText(fn);
					b = JsonConvert.DeserializeObject<T>(s);
					KDebug.Log("Load with file:{0}", fn);	
				}
				else
				{
					KDebug.Log("File :{0} Not Exist!", fn);
				}
			}
			catch(Exception ex)
			{
				KDebug.Log(ex.Message);
			}
            
            if(b == null)
            {
                b = new T();
            }

			// Set after the fallback so that a new default instance also saves to this same path.
			b.SetFileName(fn);

			b.PostLoad();

            return b;
        }
	}
}
