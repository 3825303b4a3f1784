
/// <summary>
/// Starts at 1, so 0 matches no material.
/// </summary>
public enum emMaterialType 
{
	Material_Wing = 1,	//披纹
	Material_Arms = 2,	//武器材料
	Material_Exp  = 3,	//经验材料
	Material_Silv = 4,	//C灰材料是
	Material_Gem  = 5,	//宝石材料
}
