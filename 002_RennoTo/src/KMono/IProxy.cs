using KMono.Intefaces;

namespace KMono
{
    /// <summary>
    /// A proxy is an IBase kept by the facade under its Name.
    /// </summary>
    public interface IProxy : IBase
    {
    }
}
