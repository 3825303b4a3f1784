-- The guess game's settings, which GuessGameManager reads: its task group (4459) and the task ids of
-- the money and the experience got, of the experience recovered and of the first box opened (a box's
-- task is that id + its index); the questions of a round; each box and the right answers it needs.
GuessGame = {
	TASK_GROUP_ID = 4459,
	TaskId_CurrencyAward = 1,
	TaskId_ExpAward = 2,
	TaskId_ExpRecover = 3,
	TaskId_Box1OpenFlag = 11,
	GUESS_ALLCOUNT_MAX = 3,
	AWARD_BOX = { { nRight = 1 }, { nRight = 3 } },
}
