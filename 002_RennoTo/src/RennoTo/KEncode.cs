/*
 * Scrambles bytes by swapping fixed pairs of bit positions inside each byte, in place, with Decode
 * undoing Encode.
 */
namespace RennoTo
{
    public class KEncode
    {
        public KEncode()
        {
        }

        /// <summary>
        /// Read as consecutive pairs of 1-based bit positions; the length must stay even, since
        /// ChangeByte reads the element after each pair start.
        /// </summary>
        protected static int[] EX = new int[]{1, 8, 2, 6, 3, 5, 2, 4, 3, 7};

        public static byte[] Encode(byte[] src)
        {
            for (int i = 0; i < src.Length; ++i) {
                src[i] = ChangeByte(src[i]);
            }
            return src;
        }

        public static byte[] Decode(byte[] src)
        {
            for (int i = 0; i < src.Length; ++i) {
                src[i] = ChangeByte(src[i],true);
            }
            return src;
        }

        public static byte ChangeByte (byte b,bool reverse = false)
        {
            int i = 0;
            int l = EX.Length - 1;
            int t1 = 0;
            int t2 = 0;
            for (; i <= l; i += 2) {
                t1 = i;
                t2 = t1 + 1;
                // Decoding walks the pairs from last to first; each swap undoes itself, so the
                // reversed order restores the original byte.
                if (reverse) {
                    t1 = l - i;
                    t2 = t1 - 1;
                }
                b = ExchangeBit (b, EX[t1], EX[t2]);
            }
            return b;
        }

        public static byte ExchangeBit (byte b, int x1, int x2)
        {
            x1 -= 1;
            x2 -= 1;

            if (x1 == x2) {
                return b;
            }
            // Arithmetic swap so that x1 holds the lower bit index.
            if (x1 > x2) {
                x2 = x1 + x2;
                x1 = x2 - x1;
                x2 -= x1;
            }
            // Worked case: ExchangeBit(0x01, 1, 8) gives k1 = 1 and k2 = 128; bit 0 moves up to
            // bit 7 and the result is 0x80.
            int k1 = 1 << x1;
            int k2 = 1 << x2;
            int r = k1 | k2;
            r = ~r & 0xff;
            r &= b;
            k1 &= b;
            k2 &= b;
            k1 <<= x2 - x1;
            k2 >>= x2 - x1;
            r |= k1;
            r |= k2;
            r &= 0xff;
            b = (byte)r;

            return b;
        }
    }
}
