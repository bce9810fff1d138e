/*
 * Routes named notices to per-name observer lists held by one lazily created shared instance.
 * Register adds an observer to a key's list at most once, UnRegister removes every observer whose
 * EqualObserver matches the given object, and Notice calls Observe on each observer listed under
 * the notice's name.
 */
using System.Collections.Generic;
using System.Linq;
using KMono.Intefaces;
using UnityEngine;
namespace KMono.Core
{
	public class KNoticeCenter
	{
		private static KNoticeCenter _instance;

		protected Dictionary<string,List<IOberver>> dic = new Dictionary<string, List<IOberver>> ();
		public KNoticeCenter()
		{
		}

		public static KNoticeCenter Instance {
			get{
				if(_instance == null){
					_instance = new KNoticeCenter ();
				}
				return _instance;
			}
		}

		public void ClearAll()
		{
			dic.Clear();
		}

		protected Dictionary<string,IList<IOberver>> tmpDic = new Dictionary<string, IList<IOberver>>(); 
		public void Notice(INotice notice)
		{ 
			var list = GetList(notice.Name);
			if (list == null) {
				return;
			}
			// Iterating over a copy keeps the loop intact when an observer registers or
			// unregisters during Observe.
			var arr = list.ToArray();
			foreach(IOberver ob in arr)
			{
				ob.Observe(notice);
			}
		}

		public bool Register(string key,IOberver ob)
		{
			var list = GetList (key,true);
			if(list.Contains(ob))
			{
				return false;
			}
			list.Add (ob);
			return true;
		}

		public bool UnRegister(string key,object obj)
		{
			var b = false;
			var list = GetList (key);
			if(list == null){
				return false;
			}
			// The index only advances when nothing was removed, so adjacent matching observers are
			// all removed.
			for(int i=0;i<list.Count;){
				var observer = list[i];
				if(observer.EqualObserver(obj)){
					list.RemoveAt (i);
					b = true;
				}else{
					i++;
				}
			}
			return b;
		}

		/// <summary>
		/// An unknown key yields null unless create is set, in which case an empty list is stored
		/// and returned.
		/// </summary>
		protected List<IOberver> GetList(string key,bool create = false)
		{
			List<IOberver> list = null;
			dic.TryGetValue (key, out list);
			if (list == null && create) {
				list = new List<IOberver> ();
				dic [key] = list;
			}
			return list;
		}

	}
}
