/*
 * Keeps command types keyed by notice name: adding a type registers a command observer for that
 * key in the shared notice center, and removing it unregisters every observer there that matches
 * the type.
 */
using System;
using KMono.Inner;

namespace KMono.Core
{
    public class KCmdMgr : KMgr<Type>
    {
        public KCmdMgr()
        {
        }
        protected override void OnItemRegister(Type t, string key)
        {
            var ob = new KCmdOberver(t);
            this.noticeCenter.Register(key, ob);
            base.OnItemRegister(t, key);
        }

        protected override void OnItemRemove(Type t, string key)
        {
            this.noticeCenter.UnRegister(key, t);
            base.OnItemRemove(t, key);
        }
    }
}
