/*
 * Manages IBase items by key and tells each item about its own lifecycle: OnRegister runs after it
 * is added and OnRemove after it leaves the dictionary.
 */
using KMono.Intefaces;
namespace KMono.Core
{
    //需要 初始化
    public class KSubMgr<T> : KMgr<T> where T:IBase 
    {
        public KSubMgr()
        {
        }

        protected override void OnItemRegister(T t, string key)
        {
            base.OnItemRegister(t, key);
            t.OnRegister();
        }

        protected override void OnItemRemove(T t, string key)
        {
            base.OnItemRemove(t, key);
            t.OnRemove();
        }
    }
}
