/*
 * A named model or data holder in the notifier framework. Its name defaults to "KDATA", and its
 * register and remove hooks do nothing until overridden.
 */
using KMono.Inner;
using KMono.Intefaces;

namespace KMono
{
    //model , data base , network access
    public class KProxy : KNotifier, IBase, IProxy
    {
        protected string m_Name;


        public KProxy(string name="KDATA")
        {
            m_Name = name;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }


        public virtual void OnRegister()
        {

        }


        public virtual void OnRemove()
        {
        }



    }

}
