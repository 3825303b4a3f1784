namespace YIMEngine
{
    #region Enum Condition

    /// <summary>
    /// States used while reading nested arrays and objects.
    /// </summary>
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,	// Used	for	states exactly before	the	first property name
        Property,
        Value
    }

    #endregion Enum Condition
}
