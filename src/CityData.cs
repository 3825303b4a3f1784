/// <summary>
/// One world map city entry: list, icon position as "x,y", and map type.
/// </summary>
public class CityData
{
	//列表
    public int mList = 0;

	//世界地圖城鎮坐標
    public string mMapIconPosition;

	//城鎮映射地圖ID
	public string mMapType;
}
