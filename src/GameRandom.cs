/*
 * Linear congruential generator with shared static state: each call advances the seed and returns
 * it modulo max.
 */
using UnityEngine;

public class GameRandom
{
    private static readonly uint IA = 3877;
    private static readonly uint IC = 29573;
    private static uint RandomSeed = 42;
    public static void SetRandSeed(uint seed)
    {
        RandomSeed = seed;
    }
    public static uint Random(uint max)
    {
        if (max == 0)
            return 0;
        // uint arithmetic wraps modulo 2^32. From seed 42, the next seed is 42*3877+29573 =
        // 192407, so Random(10) returns 7.
        RandomSeed = RandomSeed * IA + IC;
        return RandomSeed % max;
    }
    public static uint GetRandomSeed()
    {
        return RandomSeed;
    }
}
