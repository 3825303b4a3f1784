/*
 * Lists the player's enemies in a scroll view. It also shows the enemy count against a fixed cap
 * of 99 and the remaining trace uses. Refresh runs when the panel is enabled and whenever a
 * DelRelation message for the enemy type arrives while the panel is active. OnUpdateItem fills
 * each row from the cached _enemies list.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIEnemies : MonoBehaviour
{

    public UILabel lblNumber;
    public UILabel lblTraceNumber;
    public ScrollViewExtension scrollViewEx;
    List<KRelationList.RoleRelation> _enemies;

	public GameObject NoEnemyObj;

    public void Refresh() {
        _enemies = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY);
        // The view is released and its itemMax set before Init, so Init builds exactly
        // _enemies.Count rows.
        scrollViewEx.Release();
        scrollViewEx.itemMax = _enemies.Count;

        lblNumber.text = string.Format("仇人：{0}/{1}",_enemies.Count, 99);
        // Remaining traces are 10 minus the stored task value; a task value of 3 shows "7/10".
        lblTraceNumber.text = string.Format("追蹤次數：{0}/{1}", 10-Player.me.GetTaskValue(1021,9), 10);
        scrollViewEx.Init();

        NoEnemyObj.SetActive(_enemies.Count == 0);
    }

    public void OnClickEvents(GameObject go)
    {
        switch (go.name)
        {
            case "btnHelp":
                break;
            case "btnClearList":
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void Awake()
    {
        scrollViewEx.onUpdateItem += OnUpdateItem;
        // The listener lives from Awake to OnDestroy, so it also fires while the panel is hidden;
        // OnDelRelation filters on activeSelf for that reason.
        Messenger<int>.AddListener(MessengerKeyDefine.DelRelation, OnDelRelation);
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener(MessengerKeyDefine.DelRelation, OnDelRelation);
    }

    void OnEnable()
    {
        Refresh();
    }
    void OnDelRelation(int nType)
    {
        if (gameObject.activeSelf == false) return;
        if (nType != (int)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY) return; 

        Refresh();
    }

    void OnUpdateItem(GameObject itemObj, int i)
    {
        UIEnemyItem item = itemObj.GetComponent<UIEnemyItem>();
        if (_enemies != null) item.UpdateContent(_enemies[i]);
    }
}
