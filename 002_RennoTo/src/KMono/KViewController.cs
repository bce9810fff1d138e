/*
 * A plain view controller that is not a Unity component, with a fixed name that defaults to "KVC"
 * and hooks that do nothing until overridden.
 */
using System.Collections.Generic;
using KMono.Inner;
using KMono.Intefaces;

namespace KMono
{
    public class KViewController : KNotifier, IBase , IVC
    {
        protected string m_Name;
        public KViewController(string name = "KVC")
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



        /// <summary>
        /// Returns a new empty list on each call, so it subscribes to nothing unless a subclass
        /// overrides it.
        /// </summary>
        public virtual IList<string> NoticeList()
        {
            return new List<string>();
        }


        //resend notice
        public virtual void HandleNotice(INotice notice)
        {

        }

        public virtual void OnRegister()
        {
        }
        public virtual void OnRemove()
        {
        }
    }
}
