using System;

/// <summary>
/// One named sound of a sound define collection: its clip and how it plays.
/// </summary>
[Serializable]
public class SfxDefine
{
    public string name;
    public string abName;
    public string clipName;
    public SfxDesc desc;
}
