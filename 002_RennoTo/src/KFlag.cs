/*
 * Keyed store of T values, with one lazily created shared instance per T; Push overwrites a key's
 * value, and Pop returns it once and then removes it.
 */
using System.Collections.Generic;

public class KFlag<T>
{
    private static KFlag<T> _instance;

    Dictionary<string, T> dic = new Dictionary<string, T>();

    public KFlag()
    {
    }

    public static KFlag<T> Instance {
        get {
            if (_instance == null) {
                _instance = new KFlag<T>();
            }
            return _instance;
        }
    }

    public void Push(string key, T v)
    {
        dic[key] = v;
    }

    public T Pop(string key)
    {
        // A missing key yields default(T), so for value types Pop cannot tell an absent key from a
        // stored zero or false.
        T t = default(T);
        if (Contain(key)) {
            t = dic[key];
            dic.Remove(key);
        }
        return t;
    }

    public bool Contain(string key)
    {
        return dic.ContainsKey(key);
    }

    public void Clear()
    {
        dic.Clear();
    }
}
