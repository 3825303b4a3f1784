/// <summary>
/// Only a base layer exists, so Layer_Count is one.
/// </summary>
public enum eNpcResPartLayer
{
    Layer_Base = 0,
    Layer_Count = 1,
}
