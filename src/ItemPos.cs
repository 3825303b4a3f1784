/// <summary>
/// Names an item slot by a room and x, y coordinates; IsNull checks only whether the room is NONE.
/// </summary>
public struct ItemPos
{
	public ITEM_ROOM room;

	public int x;

	public int y;

	public ItemPos(int r = -1, int _x = 0, int _y = 0)
	{
		this.room = (ITEM_ROOM)r;
		this.x = _x;
		this.y = _y;
	}

	public ItemPos(ITEM_ROOM r = ITEM_ROOM.NONE, int _x = 0, int _y = 0)
	{
		this.room = r;
		this.x = _x;
		this.y = _y;
	}

	public bool IsNull()
	{
		return this.room == ITEM_ROOM.NONE;
	}
}
