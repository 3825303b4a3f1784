using System;

/// <summary>
/// One named visual effect of a model's effect define collection: its prefab, the bone it is
/// bound to and how it plays.
/// </summary>
[Serializable]
public struct VfxDefine
{
    public string vfxName;
    public string abName;
    public string resName;
    public string bindBoneName;
    public VfxDesc vfxDesc;
}
