/*
 * Extends the keyed dictionary manager with shortcuts to the facade and the shared notice center,
 * both fetched again on each access rather than cached.
 */
using KMono.Inner;
using KMono.Intefaces;

namespace KMono.Core
{
    public class KMgr<T> : KDicMgr<T>
    {
        public KMgr()
        {
        }

        protected  KFacade facade{
            get{
                return KFacade.GetInstance();
            }
        }

        protected KNoticeCenter noticeCenter{
            get{
                return KNoticeCenter.Instance;
            }
        }
    }
}
