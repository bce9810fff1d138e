/*
 * Adds nothing to KProxy and serves as the base of the feature proxies.
 */
using KMono.Core;

namespace KMono.Feature
{
    public class KSimpeProxy : KProxy
    {
        public KSimpeProxy(string name) : base(name)
        {
        }
    }
}
