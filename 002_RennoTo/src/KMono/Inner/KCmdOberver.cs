/*
 * For each notice it receives, this observer creates a fresh instance of its command type and
 * executes it.
 */
using System;
using KMono.Intefaces;

namespace KMono.Inner
{
    public class KCmdOberver : KOberver
    {
        protected Type type;
        public KCmdOberver(Type type)
        {
            this.type = type;
        }

        public override void Observe(INotice notice){
            base.Observe(notice);
            var cmd = Activator.CreateInstance(type) as ICmd;
            cmd.Execute(notice);
        }

        public override bool EqualObserver(object obj){
            // Matches either the type itself or any object of that type, so UnRegister accepts a
            // Type or an instance.
            return type.Equals(obj as Type) || type.Equals(obj.GetType());
        }
    }
}
