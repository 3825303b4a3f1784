/// <summary>
/// Settings of a list shown through ScrollViewExtension.
/// </summary>
public class SViewItem
{
    [System.Serializable]
    public class Data
    {
        public int showCount;   // items visible at once; 0 shows every item without reuse
    }
}
