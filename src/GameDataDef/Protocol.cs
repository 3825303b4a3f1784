namespace GameDataDef
{
    /// <summary>
    /// Constants the client sends in its protocols: the skill-point types (the route a skill point
    /// is added on, C2S_ADDSKILLPOINT's routeId).
    /// </summary>
    public static class Protocol
    {
        public static class Constants
        {
            public static class e_skillpoint_type
            {
                /// <summary>
                /// A fight skill's point: 1, the route ApplyC2SAddSkillPoint takes by default.
                /// </summary>
                public const int e_skillpoint_Fight = 1;
            }
        }
    }
}
