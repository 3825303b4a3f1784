/*
 * Carries the quiz index and the completion target that UITaskGuess reads on open.
 */
using UnityEngine;

public class UITaskGuessData : UIData
{
    public int mIdx;
    public int mParam;
    public UITaskGuessData(int idx, int param)
    {
        mIdx = idx;
        mParam = param;
    }
}
