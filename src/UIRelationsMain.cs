/*
 * Switches between the friends-related sub-pages as a small state machine. OpenWindow resets to
 * None and then enters the requested state. UpdateRelationState runs the exit step for the old
 * page and then the entry step for the new one. The step reads currentState to choose which page
 * objects to show, hide or toggle. Two static helpers turn relations or chat messages into
 * RelationContactData.
 */
using Relations;
using System;
using UnityEngine;

public class UIRelationsMain : MonoBehaviour
{
    /// <summary>
    /// None means no page is active, so no exit step runs when leaving it.
    /// </summary>
    public UIRelationsData.RelationState currentState { get; private set; }

    public UIFriends FriendsPage;
    public UIApplyList ApplyListPage;
    public UIFriendsRecommend RecommendPage;
    public UIPresent PresentPage;

    public void OpenWindow(UIRelationsData.RelationState state, object customData = null)
    {
        // Resetting to None first means the requested page is entered again even when it is
        // already current, so its custom data is applied.
        UpdateRelationState(UIRelationsData.RelationState.None, null);
        UpdateRelationState(state, customData);
    }

    private void UpdateRelationState(UIRelationsData.RelationState newState, object customData)
    {
        // Returns early for the same state, so pages are not hidden and then shown again.
        if (currentState == newState)
            return;

        if (currentState != UIRelationsData.RelationState.None)
            UpdateCurrentStatePage(false, null);

        currentState = newState;
        UpdateCurrentStatePage(true, customData);
    }

    private void UpdateCurrentStatePage(bool enterState, object customData)
    {
        switch (currentState)
        {
            case UIRelationsData.RelationState.Friends_Contacts:
            {
                if (enterState)
                {
                    // Toggle index 1 selects the contacts tab; index 0 in the next case selects
                    // recent contacts.
                    FriendsPage.toggle[1].value = true;
                }
                FriendsPage.gameObject.SetActive(enterState);
                break;
            }
            case UIRelationsData.RelationState.Friends_RecentContacts:
            {
                if (enterState)
                {
                    // Custom data of any other type leaves InitTarget null.
                    UIFriendRecentContacts.InitTarget = customData as RelationContactData;
                    FriendsPage.toggle[0].value = true;
                }
                FriendsPage.gameObject.SetActive(enterState);
                break;
            }
            case UIRelationsData.RelationState.Friends_ApplyList:
                ApplyListPage.gameObject.SetActive(enterState);
                break;
            case UIRelationsData.RelationState.Friends_Present:
                PresentPage.gameObject.SetActive(enterState);
                // Present hides the friends page while it is shown; leaving Present shows the
                // friends page again.
                FriendsPage.gameObject.SetActive(!enterState);
                break;
            case UIRelationsData.RelationState.Friends_Recommend:
                RecommendPage.gameObject.SetActive(enterState);
                break;
        }
    }

    public static RelationContactData ParseRelationData(KRelationList.RoleRelation relationData)
    {
        // A null relation is logged as an exception object, and the method returns null instead of
        // throwing.
        if (relationData == null)
        {
            Debug.Log(new ArgumentNullException("relationData"));
            return null;
        }
        var recent = new RelationContactData();

        KRelationInfo info = relationData.info;
        // byTitle is copied into abLevel.
        recent.abLevel = info.byTitle;
        recent.faction = info.byFaction;
        recent.level = info.wLevel;
        recent.name = info.szRelation;
        recent.online = info.nOnline;
        return recent;
    }

    public static RelationContactData ParseChatData(ChatManager.ChatInfo chatData)
    {
        if (chatData == null)
            return null;
        // Chat-based contacts are always marked online, with 1.
        return new RelationContactData
        {
            abLevel = chatData.mABLvl,
            faction = chatData.mFaction,
            level = chatData.mLvl,
            name = chatData.mTarget,
            online = 1,
        };
    }
}
