
/// <summary>
/// Resource kinds numbered zero to eight, each value given explicitly.
/// </summary>
public enum eResourceType
{
    t_gameobject = 0,
    t_map = 1,
    t_map_pak = 2,
    t_table = 3,
    t_texture = 4,
    t_audio = 5,
	t_tables = 6,
    t_tasks = 7,
    t_maps = 8,
}
