/*
 * Declares shared enums, interfaces and delegates: cache policies, file sources, bundle id lookup,
 * a keyed cache, ad hooks, action and update hooks, and network types for encoding, decoding, byte
 * order and socket and packet states.
 */
namespace RennoTo
{
    /// <summary>
    /// Values are unassigned, so FIFO is 0, PQ is 1 and LRU is 2; the same holds for the other
    /// enums in this file.
    /// </summary>
    public enum CacheType
    {
        FIFO,
        PQ,
        LRU,
    }

    public enum FileType
    {
        BuildIn,
        LocalCache,
        Remote,
    }

    public interface IBundleIdGetter
    {
        string GetBundleID(string path);
    }

    /// <summary>
    /// Internal, so only code in this assembly can use or implement it. Entries are found by string
    /// key, and each implementation decides what Push's extra int arguments mean.
    /// </summary>
    internal interface ICache<T>
    {
        void SetMaxCap(int cap);
        T GetCache(string key);
        void Push(string key, T data, params int[] args);
    }

    /// <summary>
    /// Takes two arguments of the same type T. The one-argument SAction&lt;R, T&gt; used by
    /// KImageText is a separate global delegate, so code inside the RennoTo namespace resolves to
    /// this one.
    /// </summary>
    public delegate R SAction<R, T>(T obj, T obj2);
}

namespace RennoTo.AD
{
    public interface IKAD_Base
    {
        void InitAD();
        void ShowBanner(bool show, bool topAd);
        void ShowSplash();
    }
}

namespace RennoTo.Core
{
    public interface IActionHandler
    {
        void handleAction(string type, object data, object sender);
    }

    public interface IKBehaviour
    {
        void KUpdate();
        void KLoopHalfSecond();
    }

    public enum IOSCreateType
    {
        CT_NEW,
        CT_INSTANCE,
    }
}

namespace RennoTo.Net
{
    public enum Endian
    {
        BIG_ENDIAN,
        LITTLE_ENDIAN,
    }

    public interface IKCommand
    {
        byte[] EncodeToSend();
    }

    /// <summary>
    /// Offset and length let a pack be decoded from a slice of a larger buffer.
    /// </summary>
    public interface IKPack
    {
        void DecodeByte(byte[] buffer, int offset, int length);
    }

    internal interface ISocketHandler
    {
        void LoopUpdate();
        void LoopHalfSecond();
    }

    public enum KSocketStatus
    {
        Disconnecting,
        Disconnected,
        Connecting,
        Connected,
    }

    public enum PackStatus
    {
        PS_HEAD,
        PS_LEN,
        PS_CONTENT,
    }
}
