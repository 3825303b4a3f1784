/// <summary>
/// Model limits of one hardware level: how many NPCs and monsters are shown at once.
/// </summary>
public class ModelLoadSettingData
{
    public HardWareLevel level;
    // Least system memory (MB) a device needs for this level.
    public int minMemory;
    public int maxNpcCount;
    public int maxMonsterCount;
}
