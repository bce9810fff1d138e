/*
 * A plain named proxy that fills the data slot of KBaseProxy.
 */
namespace KMono.Feature
{
    public class KDataProxy : KSimpeProxy
    {
        public KDataProxy(string name) : base(name)
        {
        }
    }
}
