/*
 * A plain named proxy that fills the network slot of KBaseProxy.
 */
namespace KMono.Feature
{
    public class KNetProxy : KSimpeProxy
    {
        public KNetProxy(string name) : base(name)
        {
        }
    }
}
