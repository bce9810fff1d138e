/*
 * Base observer whose Observe does nothing and whose EqualObserver matches nothing, so
 * unregistering never removes a plain instance.
 */
using KMono.Intefaces;

namespace KMono.Inner
{
    public class KOberver : IOberver
    {
        public KOberver()
        {
        }

        public virtual void Observe(INotice notice){
        }

        public virtual bool EqualObserver(object obj){
            return false;
        }

        public OberverStatus stats { get;set;}
    }
}
