/*
 * Keeps a list of indices that is emptied whenever the page is enabled or disabled, and rewinds
 * the scroll view on enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFamilyInviteMember : MonoBehaviour
{
    public UIScrollView ScrollView;

    public List<int> mIndexs = new List<int>();

    void OnEnable()
    {
        mIndexs.Clear();
        ScrollView.ResetPosition();
    }

    void OnDisable()
    {
        mIndexs.Clear();

    }
}
