/*
 * On Awake, sets each listed widget's height to half the UI full-screen height plus one, and
 * integer division floors the half, so 1081 gives 541.
 */
using System.Collections.Generic;
using UnityEngine;


public class SetHeightToHalfScreen : MonoBehaviour
{
    public List<UIWidget> widget = new List<UIWidget>();

	// Use this for initialization
    void Awake()
    {
        for (int i = 0; i < widget.Count; ++i)
        {
            widget[i].height = ScreenInfo.Instance.GetUIFullScreenHeight() / 2 + 1;
        }
	}
	
}
