namespace KTimeLimitLogic
{
    /// <summary>
    /// Sort helpers of the family member lists.
    /// </summary>
    public class TempSortClass
    {
        /// <summary>
        /// Compares one key of two members; a negative result puts x first. Higher level, higher
        /// position (a smaller FamilyPosition value), online members, larger contribution and a
        /// later logout come first.
        /// </summary>
        public class KTMemberSortBase
        {
            protected int CompareLv(int x, int y)
            {
                return y.CompareTo(x);
            }

            protected int CompareFigure(int x, int y)
            {
                return x.CompareTo(y);
            }

            protected int CompareOnline(int x, int y)
            {
                return y.CompareTo(x);
            }

            protected int CompareContribution(int x, int y)
            {
                return y.CompareTo(x);
            }

            protected int CompareLastLoginTime(long x, long y)
            {
                return y.CompareTo(x);
            }
        }
    }
}
