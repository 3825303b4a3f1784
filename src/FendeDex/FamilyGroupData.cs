using System.Collections.Generic;

namespace FendeDex
{
    /// <summary>
    /// One squad of the family as the squad list shows it: its number (from 1), title, leader and
    /// other members, and the family level at which it opens.
    /// </summary>
    public class FamilyGroupData
    {
        public int groupIndex;
        public string groupName;
        public FamilyMember leader;
        public List<FamilyMember> members;
        public int openLevel;
    }
}
