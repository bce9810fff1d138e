/*
 * Forwards each notice to one view controller, and when unregistering matches only that same
 * controller reference.
 */
using KMono.Intefaces;
namespace KMono.Inner
{
    public class KViewControllerObserver : KOberver
    {
        private IVC ivc;
        public KViewControllerObserver(IVC ivc)
        {
            this.ivc = ivc;
        }

        public override void Observe(INotice notice){
            base.Observe(notice);
            this.ivc.HandleNotice(notice);
        }

        public override bool EqualObserver(object obj){
            return obj == ivc;
        }

    }
}
