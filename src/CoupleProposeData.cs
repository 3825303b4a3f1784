using System.Collections.Generic;

/// <summary>
/// One row of the "propose" table: an offer of the given couple type, with the token it costs and
/// the rewards it gives.
/// </summary>
public class CoupleProposeData
{
    public int id;
    public int coupleType;
    public string title;
    public CommonMaterialData token;
    public List<CommonMaterialData> awardList = new List<CommonMaterialData>();
}
