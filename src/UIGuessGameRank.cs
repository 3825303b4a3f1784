/*
 * Rank panel of the quiz window. Open requests the rank list, shows the panel and fills the
 * player's own line from the manager. The list rows are filled when the rank info message arrives.
 * The listener is added in OnEnable and removed in OnDisable, so updates reach it only while the
 * panel is active.
 */
using UnityEngine;
using System;

public class UIGuessGameRank : MonoBehaviour
{
    public UIGrid RankGrid;
    public UISprite RankItem;
    public UILabel MyRankLabel;
    public UILabel MyRightCountLabel;
    public UILabel MyCostTimeLabel;

    private void OnEnable()
    {
        Messenger.AddListener("Key_GameGuessRankInfo", RefreshRankList);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Key_GameGuessRankInfo", RefreshRankList);
    }

    //1 open this
    public void Open()
    {
        // Activating the object runs OnEnable, which subscribes to the rank info message.
        Singleton<GuessGameManager>.Instance.C2SGetRankList();
        gameObject.SetActive(true);
        RefreshMyRankInfo();
    }

    //2 close this
    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void RefreshRankList()
    {
        // Passes the row template, the row count and OnRankItem, which fills each row by its
        // index.
        UIHelper.InitItem<UISprite>(RankGrid.transform, RankItem, Singleton<GuessGameManager>.Instance.RankList.Count, OnRankItem);
        RankGrid.Reposition();
    }

    void OnRankItem(UISprite item, int index)
    {
        GuessGameManager.RankData data = Singleton<GuessGameManager>.Instance.RankList[index];
        SetRankItemChild(item.transform, "rank", data.Rank.ToString());
        SetRankItemChild(item.transform, "playerName", data.PlayerName);
        SetRankItemChild(item.transform, "answerRightCount", data.RightAnswerCount.ToString());
        // Cost time is in seconds, so 75 shows as 1 minute 15 seconds.
        SetRankItemChild(item.transform, "answerCostTime", string.Format("{0}分{1}秒", data.CostTime / 60, data.CostTime % 60));
    }

    /// <summary>
    /// Leaves the row unchanged when the child or its label is missing.
    /// </summary>
    void SetRankItemChild(Transform item, string childName, string text)
    {
        Transform child = item.transform.Find(childName);
        if(child)
        {
            UILabel label = child.GetComponent<UILabel>();
            if(label)
            {
                label.text = text;
            }
        }
    }

    /// <summary>
    /// Reads the manager's values once, when the panel opens. A rank of 0 shows the unranked text.
    /// </summary>
    void RefreshMyRankInfo()
    {
        MyRankLabel.text = string.Format("我的排名：{0}", Singleton<GuessGameManager>.Instance.MyRank == 0 ? "未上榜": Singleton<GuessGameManager>.Instance.MyRank.ToString());
        MyRightCountLabel.text = string.Format("正確數：{0}", Singleton<GuessGameManager>.Instance.AnswerRightCount);
        MyCostTimeLabel.text = string.Format("累計用時：{0}分{1}秒", Singleton<GuessGameManager>.Instance.AnswerCostTime / 60, Singleton<GuessGameManager>.Instance.AnswerCostTime % 60);
    }
}
