/*
 * Data passed when opening the relations window. The static StartState records the page to open,
 * and CustomData carries per-page input such as a contact record.
 */
using UnityEngine;

public class UIRelationsData : UIData
{
    public enum RelationState : byte
    {
        None,
        Friends_Contacts,
        Friends_RecentContacts,
        Friends_Recommend,
        Friends_ApplyList,
        Friends_Present,
        Mail,
    }

    /// <summary>
    /// Shared across all instances. UIRelations.ShowPage writes it and RefreshPage reads it when no
    /// state is given.
    /// </summary>
    public static RelationState StartState = RelationState.None;
    public object CustomData;
    public UIRelationsData(object customData = null)
    {
        CustomData = customData;
    }
}

// ReSharper disable once CheckNamespace
public class RelationContactData
{
    /// <summary>
    /// RelationContactData is a flat contact record filled by UIRelationsMain from either a
    /// relation or a chat message.
    /// </summary>
    public string name;
    public int faction;
    public int level;
    public int abLevel;
    public int online;
}
