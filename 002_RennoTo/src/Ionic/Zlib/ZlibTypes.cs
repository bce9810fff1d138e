/*
 * Declares the enums and constants of a zlib and deflate implementation: compression levels,
 * modes, strategies and flush kinds, internal block and stream states, and result codes.
 * CompressionLevel gives most numbers two names, so None and Level0 are both 0, Default and Level6
 * are both 6, and BestCompression and Level9 are both 9.
 */
namespace Ionic.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone = 1,
        FinishStarted = 2,
        FinishDone = 3,
    }

    public enum CompressionLevel
    {
        None = 0,
        Level0 = 0,
        BestSpeed = 1,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Default = 6,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        BestCompression = 9,
        Level9 = 9,
    }

    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1,
    }

    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }

    internal enum DeflateFlavor
    {
        Store = 0,
        Fast = 1,
        Slow = 2,
    }

    public enum FlushType
    {
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4,
    }

    public static class ZlibConstants
    {
        /// <summary>
        /// 15 bits means a sliding window of 32768 bytes, the largest deflate allows.
        /// </summary>
        public const int WindowBitsMax = 15;
        public const int WindowBitsDefault = 15;
        /// <summary>
        /// Success and status codes are zero or positive; errors are negative.
        /// </summary>
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_NEED_DICT = 2;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;
        public const int WorkingBufferSizeDefault = 16384;
        public const int WorkingBufferSizeMin = 1024;
    }

    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952,
    }
}
