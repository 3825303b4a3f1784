/*
 * Bundles an open UI with its data, settings and state.
 */
using UnityEngine;

public class UIInfo
{
    public UIBase mUI;
    public UIData mUIData;
    public UISystemInfo mUIDetailInfo;
    public eUIState mUIOpenState;
    public string mIsWaitTheUIClose;
}
