
/// <summary>
/// Seven teammate relations, with num equal to seven after them.
/// </summary>
public enum eTeammateRelation
{
	couple,
	friend,
	kin,
	tong,
	student,
	teacher,
	sworn,
	num,
}
