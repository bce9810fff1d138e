/*
 * Forwards every notice and proxy call to the facade, so subclasses hold no reference of their
 * own; the facade is fetched anew on each call, which creates it on first use.
 */
namespace KMono.Inner
{
    /// <summary>
    /// Base of proxies, commands and view controllers: everything goes through the facade.
    /// </summary>
    public class KNotifier : INotifier
    {
        public KNotifier()
        {
        }

        public void SendNotice(string noticeName)
        {
            // The shorter overloads pass null for the missing body and type.
            SendNotice(noticeName, null, null);
        }

        public void SendNotice(string noticeName, object body)
        {
            SendNotice(noticeName, body, null);
        }

        public void SendNotice(string noticeName, object body, string type)
        {
            facade.SendNotice(noticeName, body, type);
        }

        public T GetProxy<T>(string name = null) where T : IProxy
        {
            return facade.GetProxy<T>(name);
        }

        public T RegProxy<T>() where T : IProxy
        {
            return facade.RegProxy<T>();
        }

        /// <summary>
        /// Not cached, so a facade that was destroyed and made again is still reached.
        /// </summary>
        protected KFacade facade
        {
            get
            {
                return KFacade.GetInstance();
            }
        }
    }
}
