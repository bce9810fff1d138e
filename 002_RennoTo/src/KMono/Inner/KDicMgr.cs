/*
 * Stores items by string key and calls overridable hooks after each successful add or remove. Add
 * rejects a duplicate key or a null item and returns false, Remove returns false for an unknown
 * key, and Get returns the default value when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace KMono.Inner
{
	public class KDicMgr<T>
	{
		protected Dictionary<string,T> dic = new Dictionary<string,T>();

		public KDicMgr ()
		{
			
		}

		public T Get(string key)
		{
			T t = default(T);
			dic.TryGetValue(key,out t);
			return t;
		}

		public bool Has(string key)
		{
			return dic.ContainsKey(key);
		}

		/// <summary>
		/// Clearing skips OnItemRemove for the removed items.
		/// </summary>
		public virtual void ClearAll ()
		{
			dic.Clear();
		}

		public virtual bool Remove (string key)
		{
			if (dic.ContainsKey (key))
			{
				T t = dic[key];
				dic.Remove (key);
				OnItemRemove (t, key);
				return true;
			}
			return false;
		}

		public virtual bool Add (string key, T t)
		{
			if (dic.ContainsKey (key) || t ==null)
			{
				return false;
			}
			dic [key] = t;
			OnItemRegister (t, key);
			return true;
		}

		// 可以重写 实现 逻辑：继承时需要重写 需要 包含 上面 方法中的 判断 逻辑
		protected virtual void OnItemRegister(T t, string key)
		{
			
		}

		protected virtual void OnItemRemove(T t, string key)
		{
			
		}

	}
}
