/*
 * One contact row. UpdateContent sets the name and relation labels, then the unread marker and the
 * highlight through two write-only properties.
 */
using UnityEngine;

public class UICommunicateItem : ScrollerViewItem
{
    public UILabel lblName;
    public UILabel lblRelation;
    public GameObject objNotify;
    public UISprite spBackground;
    public void UpdateContent(string name, string relation, bool isNotify, bool isHighlight)
    {
        lblName.text = name;
        lblRelation.text = relation;
        HasNewMsg = isNotify;
        Selected = isHighlight;
    }

    public bool Selected
    {
        set
        {
            // Selection only swaps the UIButton's normal sprite between two sprite names; no other
            // state is kept.
            var btn = GetComponent<UIButton>();
            if(value)
            {
                btn.normalSprite = "box_選中大按鈕";
            }
            else
            {
                btn.normalSprite = "box_大按鈕";
            }
        }
    }

    public bool HasNewMsg
    {
        set
        {
            objNotify.SetActive(value);
        }
    }
}
