/*
 * Lists nearby enemy players who hurt the main player, with name, job icon and HP bar per row, up
 * to five rows. The owner must call RegisterEvent and UnRegisterEvent as a pair. Hurt events add
 * players to mPvpPlayer, despawns and close clicks null their entries, and Update purges null,
 * zero-id, dead or over-20-unit entries every frame and maps the rest onto display slots in order.
 * Row objects are named id_<npcId> so click handlers can recover the npc.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainPvp : MonoBehaviour
{
    const int MaxDisplayPvpPlayer = 5;
    public UIGrid PvpGrid;
    public UIMainGeneralItem PlayerItem;
    LinkedList<Npc> mPvpPlayer = new LinkedList<Npc>();
    /// <summary>
    /// Slot 0 is the PlayerItem template itself, set in Start; later slots are cloned on demand
    /// under PvpGrid.
    /// </summary>
    UIMainGeneralItem[] mDisplayItems = new UIMainGeneralItem[MaxDisplayPvpPlayer];
    void Start()
    {
        mDisplayItems[0] = this.PlayerItem;
    }

    public void RegisterEvent()
    {
        GameMessage<MSG_NpcCreated>.msgHandlers += OnNpcCreate;
        Messenger<uint>.AddListener(Messenger.Key_NpcHurtMainPlayer, OnPlayerPvp);
        Messenger.AddListener(Messenger.Key_OnSceneLoaded, OnSceneLoaded);
    }

    public void UnRegisterEvent()
    {
        GameMessage<MSG_NpcCreated>.msgHandlers -= OnNpcCreate;
        Messenger<uint>.RemoveListener(Messenger.Key_NpcHurtMainPlayer, OnPlayerPvp);
        Messenger.RemoveListener(Messenger.Key_OnSceneLoaded, OnSceneLoaded);
    }

    void OnNpcCreate(MSG_NpcCreated msg)
    {
        if (!msg.created)//消失
        {
            AddOrRemovePlayer(msg.npc.id, false);
        }
    }

    void OnPlayerPvp(uint npcId)
    {
        AddOrRemovePlayer(npcId, true);
    }

    void AddOrRemovePlayer(uint npcId, bool addOrRemove)
    {
        Npc npc = NpcSet.instance.GetNpc(npcId);
        if (npc != null && npc.kind == NpcKind.Player)
        {
            LinkedListNode<Npc> item = mPvpPlayer.First;
            while (item != null)
            {
                // The linear scan keeps one node per id, so repeated hits do not add duplicates.
                if (item.Value != null && item.Value.id == npcId)
                {
                    break;
                }
                item = item.Next;
            }
            if (addOrRemove)
            {
                if(item == null)
                    mPvpPlayer.AddLast(npc);
            }
            else
            {
                if(item != null)
                    item.Value = null;
            }
            // Update deactivates this object when the list empties, and Unity calls no Update on
            // an inactive object, so it must be switched back on here.
            if (mPvpPlayer.Count > 0 && !gameObject.activeSelf)
                gameObject.SetActive(true);
        }
    }

    void OnSceneLoaded()
    {
        if (mPvpPlayer.Count > 0)
        {
            mPvpPlayer.Clear();
            HideUI(0);
        }
    }

    void Update()
    {
        if (mPvpPlayer.Count == 0 || Player.me.GetNpc() == null)
        {
            gameObject.SetActive(false);
            return;
        }
        int index = 0;
        int sortIndex = 0;
        LinkedListNode<Npc> item = mPvpPlayer.First;
        LinkedListNode<Npc> deleteNode;
        while (item != null)
        {
            // Next is saved first because LinkedList.Remove detaches the node and clears its
            // links.
            deleteNode = item.Next;
            Npc npc = item.Value;
            if (npc == null || npc.id == 0 || npc.IsDead() || GameUtils.GetNpcDistance(Player.me.GetNpc(), npc) > 20f)
            {
                mPvpPlayer.Remove(item);
                // index counts every node, sortIndex only kept ones. Example: A, B, C with B out
                // of range: A stays in slot 0, slots 1 to 4 are hidden, then C reactivates slot 1.
                HideUI(index);
            }
            else
            {
                UpdateUI(npc, sortIndex++);
            }
            index++;
            item = deleteNode;
        }
    }

    void HideUI(int index)
    {
        for (; index < MaxDisplayPvpPlayer; ++index)
        {
            // Slots fill in order, so the first empty one ends the walk.
            if (!!mDisplayItems[index] == false)
            {
                break;
            }
            mDisplayItems[index].gameObject.SetActive(false);
            PvpGrid.repositionNow = true;
        }
    }

    void UpdateUI(Npc npc, int index)
    {
        if (index < MaxDisplayPvpPlayer)
        {
            // Name and icon are set only when a slot is created or reactivated, while the HP bar
            // updates every frame. Players past the fifth stay listed but get no row.
            if (!mDisplayItems[index])
            {
                mDisplayItems[index] = UIBase.Instantiate(this.PlayerItem.gameObject, PvpGrid.transform, string.Format("id_{0}", npc.id)).GetComponent<UIMainGeneralItem>();
                PvpGrid.repositionNow = true;
                UpdateNameAndIcon(mDisplayItems[index], npc);
            }
            else if (!mDisplayItems[index].gameObject.activeSelf)
            {
                mDisplayItems[index].gameObject.SetActive(true);
                mDisplayItems[index].name = string.Format("id_{0}", npc.id);
                PvpGrid.repositionNow = true;
                UpdateNameAndIcon(mDisplayItems[index], npc);
            }
            UpdateBlood(mDisplayItems[index], npc);
        }
    }

    void UpdateNameAndIcon(UIMainGeneralItem item, Npc npc)
    {
        item.mDes.text = npc.name;
        UIHelper.SetJobHeadSprite(item.mIcon, npc.factionId);
    }

    void UpdateBlood(UIMainGeneralItem item, Npc npc)
    {
        // Float division: 300 of 1200 life gives 0.25.
        item.mExtSpr.fillAmount = (float)npc.currentLife / npc.currentLifeMax;
    }

    public void OnCloseTarget(GameObject obj)
    {
        string[] nameParts = obj.name.Split('_');
        uint npcId = 0;
        // Parses the id from the row name id_<npcId>.
        if (uint.TryParse(nameParts[1], out npcId))
        {
            AddOrRemovePlayer(npcId, false);
        }
    }

    public void OnSelTarget(GameObject obj)
    {
        string[] nameParts = obj.name.Split('_');
        uint npcId = 0;
        if (uint.TryParse(nameParts[1], out npcId))
        {
            Npc npc = NpcSet.instance.GetNpc(npcId);
            if (npc != null && Player.me.GetNpc() != null)
            {
                // Same 20-unit range that Update uses for dropping players.
                if (GameUtils.GetNpcDistance(Player.me.GetNpc(), npc) <= 20f)
                {
                    Player.me.target = npc;
                }
                else
                {
                    UIManager.Instance.PushScreenTip("目標太遠了");
                }
            }
            else
            {
                // Reached when the npc or the main player's npc is missing; AddOrRemovePlayer only
                // clears the entry if the npc can still be looked up.
                AddOrRemovePlayer(npcId, false);
            }
        }
    }
}
