/*
 * Random integers and two-decimal floats from one lazily seeded shared generator.
 */
using System;

namespace RennoTo.Util
{
    public class KRand
{
    private static Random r;

    public KRand ()
    {
    }

    public static int RandInt (int max)
    {
        if (r == null) {
            int v = (int)DateTime.Now.Ticks / 10;
            r = new Random (v);
        }
        return r.Next (max);
    }

    public static int RandInt (int min, int max)
    {
        int v = RandInt (max - min);
        return min + v;
    }

    public static float RandFloat (float min, float max)
    {
        // Works in hundredths: RandFloat(0.5f, 1.0f) calls RandInt(50, 100) and yields 0.50 to
        // 0.99, never max.
        int v = RandInt ((int)(min * 100), (int)(max * 100));
        float f = v / 100.0f;
        return f;
    }

    }
}
