namespace KMono.Feature
{
    /// <summary>
    /// Marker type for the config holder, bound as CFG in KBaseProxy.
    /// </summary>
    public class KConfigProxy : KSimpeProxy
    {
        public KConfigProxy(string name) : base(name)
        {
        }
    }
}
