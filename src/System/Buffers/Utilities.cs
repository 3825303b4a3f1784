/*
 * Maps buffer sizes to pool buckets whose sizes are powers of two, starting at 16.
 */
namespace System.Buffers
{
    internal static class Utilities
    {
        /// <summary>
        /// Returns the smallest index whose bucket size, 16 &lt;&lt; index, holds bufferSize; for
        /// example 1000 gives 999 &gt;&gt; 4 = 62, then index 6 and a bucket of 1024, while sizes 1
        /// to 16 give 0.
        /// </summary>
        internal static int SelectBucketIndex(int bufferSize)
        {
            // The halving steps below find the highest set bit of this value by binary search.
            uint bitsRemaining = (uint)(bufferSize - 1) >> 4;
            int poolIndex = 0;

            if (bitsRemaining > 0xFFFF)
            {
                bitsRemaining >>= 16;
                poolIndex = 16;
            }

            if (bitsRemaining > 0xFF)
            {
                bitsRemaining >>= 8;
                poolIndex += 8;
            }

            if (bitsRemaining > 0xF)
            {
                bitsRemaining >>= 4;
                poolIndex += 4;
            }

            if (bitsRemaining > 0x3)
            {
                bitsRemaining >>= 2;
                poolIndex += 2;
            }

            if (bitsRemaining > 0x1)
            {
                bitsRemaining >>= 1;
                poolIndex++;
            }

            return poolIndex + (int)bitsRemaining;
        }

        internal static int GetMaxSizeForBucket(int binIndex)
        {
            int maxSize = 16 << binIndex;
            return maxSize;
        }
    }
}
