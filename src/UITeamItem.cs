/*
 * Draws one member slot of the team panel: name, level, job icon, captain mark, ability title and
 * a status area. The status area is either a life bar or a map or offline label. SetTeammateItem
 * fills a slot from a Teammate and then calls RefreshMiniInfo, which can also be called alone to
 * update the status. Clear empties a slot, either hiding it or leaving a placeholder.
 * SetSpritesColor runs at the end of every status refresh and tints the slot's sprites by online
 * state.
 */
using UnityEngine;

public class UITeamItem : MonoBehaviour
{
    public UISprite mRoleIcon;

    public UISprite mLifeBar;

    public UISprite mCaptianSpr;

    public UILabel mTeamateName;

    public UILabel mTeamateLvl;

    public UILabel mBattleTitleLabel;

    public UILabel mMapPosLabel;

    public UISprite mFollowingBattleState;

    /// <summary>
    /// Null for an empty or hidden slot. RefreshMiniInfo and SetSpritesColor branch on this.
    /// </summary>
    public Teammate CurTeammate
    {
        get;
        private set;
    }

    public void SetTeammateItem(Teammate teammate, bool isCaptain)
    {
        if (!base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(true);
        }
        this.CurTeammate = teammate;
        this.mCaptianSpr.gameObject.SetActive(isCaptain);
        UIHelper.SetJobSmallIcon(this.mRoleIcon, teammate.mFaction);
        // The size is forced after the sprite is set, so the icon is always 54 by 54.
        this.mRoleIcon.SetDimensions(54, 54);
        this.SetABTitleAndName();
        // An offline member's level is wrapped in a different colour tag from an online member's.
        if (this.CurTeammate.mOnline)
        {
            this.mTeamateLvl.text = teammate.mLevel.ToString();
        }
        else
        {
            this.mTeamateLvl.text = string.Format("[7B7B7BFF]{0}[-]", teammate.mLevel);
        }
        if (!this.mTeamateLvl.gameObject.activeSelf)
        {
            this.mTeamateLvl.gameObject.SetActive(true);
        }
        this.RefreshMiniInfo();
    }

    private void SetABTitleAndName()
    {
        // Online and offline names use different colour tags. MakePixelPerfect then resizes the
        // label to fit the new text.
        if (this.CurTeammate.mOnline)
        {
            this.mTeamateName.text = string.Format("[00ffff]{0}[-]", this.CurTeammate.mPlayerName);
        }
        else
        {
            this.mTeamateName.text = string.Format("[7B7B7BFF]{0}[-]", this.CurTeammate.mPlayerName);
        }
        this.mTeamateName.MakePixelPerfect();
        AbilityTitle abilityTitle = AbilityTitleMgr.Get(this.CurTeammate.mHonorLevel);
        // The title badge is the label's parent object. It is hidden when there is no title or the
        // title text is empty.
        if (abilityTitle != null && !string.IsNullOrEmpty(abilityTitle.title))
        {
            this.mBattleTitleLabel.transform.parent.gameObject.SetActive(true);
            UIHelper.SetTitle(abilityTitle, this.mBattleTitleLabel.transform.parent.GetComponent<UISprite>());
        }
        else
        {
            this.mBattleTitleLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    public void RefreshMiniInfo()
    {
        // The status depends on where the member is. Online and on the current map, or online with
        // a player object found in the scene, shows the life bar filled to mCurLifeP. Online
        // elsewhere shows the map name, or nothing if the map has no settings. Offline shows the
        // offline label.
        if (this.CurTeammate != null)
        {
            // Re-shows the captain mark's parent, which Clear hides for placeholder slots.
            this.mCaptianSpr.transform.parent.gameObject.SetActive(true);
            int npcId = PlayerManager.Instance.SearchInPlayerID((int)this.CurTeammate.mPlayerId);
            Npc npc = null;
            if (npcId > 0)
            {
                npc = NpcSet.instance.GetNpc((uint)npcId);
            }
            if (this.CurTeammate.mOnline && (this.CurTeammate.mMapId == LevelManager.currentMapId || npc != null))
            {
                this.mLifeBar.transform.parent.gameObject.SetActive(true);
                this.mMapPosLabel.gameObject.SetActive(false);
                this.mLifeBar.fillAmount = this.CurTeammate.mCurLifeP;
            }
            else if (this.CurTeammate.mOnline)
            {
                this.mMapPosLabel.gameObject.SetActive(true);
                this.mLifeBar.transform.parent.gameObject.SetActive(false);
                MapSettingInfo mapSettingInfo = MapManager.Instance.GetMapSettingInfo(this.CurTeammate.mMapId);
                if (mapSettingInfo != null)
                {
                    this.mMapPosLabel.text = string.Format("[ff7f00]{0}[-]", mapSettingInfo.name);
                }
                else
                {
                    this.mMapPosLabel.text = string.Empty;
                }
            }
            else
            {
                this.mMapPosLabel.gameObject.SetActive(true);
                this.mLifeBar.transform.parent.gameObject.SetActive(false);
                this.mMapPosLabel.text = string.Format("[7B7B7BFF]{0}[-]", "離線");
            }
            this.mFollowingBattleState.gameObject.SetActive(this.CurTeammate.mFollowingBattleState);
        }
        else
        {
            // With no teammate, every status element is hidden.
            this.mLifeBar.transform.parent.gameObject.SetActive(false);
            this.mMapPosLabel.gameObject.SetActive(false);
            this.mFollowingBattleState.gameObject.SetActive(false);
        }
        this.SetSpritesColor();
    }

    /// <summary>
    /// Tints every active child sprite white for online members and empty slots, and black for
    /// offline members. GetComponentsInChildren without arguments skips inactive objects, so
    /// sprites hidden at this moment keep their previous tint.
    /// </summary>
    private void SetSpritesColor()
    {
        UISprite[] componentsInChildren = base.transform.GetComponentsInChildren<UISprite>();
        if (this.CurTeammate == null || this.CurTeammate.mOnline)
        {
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].color = Color.white;
            }
        }
        else
        {
            for (int j = 0; j < componentsInChildren.Length; j++)
            {
                componentsInChildren[j].color = Color.black;
            }
        }
    }

    /// <summary>
    /// With clearAll false the slot is simply hidden. With true it stays visible as a placeholder:
    /// a default icon, a label that depends on whether the local player is captain, and a
    /// RefreshMiniInfo call without a teammate that hides the status and resets tints to white.
    /// </summary>
    public void Clear(bool clearAll)
    {
        this.CurTeammate = null;
        base.gameObject.SetActive(clearAll);
        if (clearAll)
        {
            this.mCaptianSpr.transform.parent.gameObject.SetActive(false);
            this.mRoleIcon.spriteName = "zjm_16";
            this.mRoleIcon.MakePixelPerfect();
            this.mTeamateName.text = ((!TeamMgr.Instance.IsCaptain()) ? "等待玩家" : "添加成員");
            this.mBattleTitleLabel.transform.parent.gameObject.SetActive(false);
            this.RefreshMiniInfo();
        }
    }
}
