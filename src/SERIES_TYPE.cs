
/// <summary>
/// Five element series sit between series_none at 0 and series_num at 6.
/// </summary>
public enum SERIES_TYPE
{
	series_none = 0,
	series_metal,
	series_wood,
	series_water,
	series_fire,
	series_earth,
	series_num,
}
