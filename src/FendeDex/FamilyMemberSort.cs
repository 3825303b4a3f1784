/*
 * Comparers that order family members for the member list. Each one ranks by one key first and
 * breaks ties with further keys in a fixed order. The KTMemberSortBase helpers do each single
 * comparison, and the classes here only choose the key order, stopping at the first helper that
 * returns nonzero. The vitality comparer instead compares the weekly contribution sum directly,
 * highest first.
 */
using System.Collections.Generic;
using FendeDex;
using UnityEngine;

using System.Collections;
using System;
using KTimeLimitLogic;

namespace FendeDex
{
    public class FamilyMemberSortByLevel : TempSortClass.KTMemberSortBase, IComparer<FamilyMember>
    {
        public int Compare(FamilyMember x, FamilyMember y)
        {
            // A null member on either side counts as equal, so the helpers below never see a null.
            if (x == null || y == null)
                return 0;



            // Level comes first, then position, online state and weekly contribution; each key is
            // asked only when all earlier keys tie.
            int ret = this.CompareLv(x.Level, y.Level);
            if (ret == 0)
            {
                ret = this.CompareFigure((int)x.Position, (int)y.Position);
                if (ret == 0)
                {
                    ret = this.CompareOnline(x.Online, y.Online);
                    if (ret == 0)
                    {
                        ret = this.CompareContribution(x.WeeklyContribution, y.WeeklyContribution);
                    }
                }
            }
            return ret;
        }
    }
    public class FamilyMemberSortByFigure : TempSortClass.KTMemberSortBase, IComparer<FamilyMember>
    {
        public int Compare(FamilyMember x, FamilyMember y)
        {
            if (x == null || y == null)
                return 0;


            // Position leads here, and level is the last tiebreaker rather than the first.
            int ret = this.CompareFigure((int)x.Position, (int)y.Position);
            if (ret == 0)
            {
                ret = this.CompareOnline(x.Online, y.Online);
                if (ret == 0)
                {
                    ret = this.CompareContribution(x.WeeklyContribution, y.WeeklyContribution);
                    if (ret == 0)
                    {
                        ret = this.CompareLv(x.Level, y.Level);
                    }
                }
            }
            return ret;
        }
    }
    public class FamilyMemberSortByOnline : TempSortClass.KTMemberSortBase, IComparer<FamilyMember>
    {
        public int Compare(FamilyMember x, FamilyMember y)
        {
            if (x == null || y == null)
                return 0;

            // Online state comes first; among equal online states the last logout time decides,
            // before position, contribution and level.
            int ret = this.CompareOnline(x.Online, y.Online);
            if (ret == 0)
            {
                ret = this.CompareLastLoginTime(x.LastLogoutTime, y.LastLogoutTime);
                if (ret == 0)
                {
                    ret = this.CompareFigure((int)x.Position, (int)y.Position);
                    if (ret == 0)
                    {
                        ret = this.CompareContribution(x.WeeklyContribution, y.WeeklyContribution);
                        if (ret == 0)
                        {
                            ret = this.CompareLv(x.Level, y.Level);
                        }
                    }
                }
            }
            return ret;
        }
    }

    public class FamilyMemberSortByOffer : TempSortClass.KTMemberSortBase, System.Collections.Generic.IComparer<FendeDex.FamilyMember>
    {
        public int Compare(FendeDex.FamilyMember x, FendeDex.FamilyMember y)
        {
            if (x == null)
                return 0;

            return 0;
        }
    }
    public class FamilyMemberSortvitality : IComparer<FamilyMember>
    {
        #region IComparer<FamilyMember> 成员

        public int Compare(FamilyMember rMemberA, FamilyMember rMemberB)
        {

            // Negating CompareTo sorts the highest sum first: sums 50 and 30 give 50.CompareTo(30)
            // = 1, negated to -1, so the member with 50 comes before.
            return -rMemberA.WeeklyContributionSum.CompareTo(rMemberB.WeeklyContributionSum);
        }

        #endregion
    }

    public class FamilyMemberSortByNull : IComparer<FamilyMember>
    {
        public int Compare(FamilyMember x, FamilyMember y)
        {

            // Every pair compares equal, so no key decides the order.
            return 0;
        }
    }
}
