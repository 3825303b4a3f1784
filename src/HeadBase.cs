/*
 * Base for a pooled head label tied to a target transform. Show stores the target, fills the text
 * through GetFormatContent, sets the local position and activates the object. Each frame, Update
 * releases the label when CheckInvaild reports it invalid, which by default means the target is
 * gone. Release hides it and hands it back to UIHeadNameMgr under its type. Subclasses override
 * positioning, format and validity.
 */
using UnityEngine;

public class HeadBase : MonoBehaviour
{
    public HeadType type = HeadType.None;

    public UILabel mContentLabel;

    private Transform _mTargetTrans;

    void Update()
    {
        if (CheckInvaild())
        {
            Release();
        }
        // OnUpdatePos still runs in the frame a release happens.
        OnUpdatePos();
    }
    protected virtual void OnUpdatePos()
    { 
    }

    protected virtual bool CheckInvaild()
    {
        return _mTargetTrans == null;
    }

    public virtual void Show(Transform target, string val, Vector3 pos)
    {
        _mTargetTrans = target;

        // val is placed wherever the format contains {0}; the base format shows it unchanged.
        mContentLabel.text = string.Format(GetFormatContent(), val);
        transform.localPosition = pos;
        gameObject.SetActive(true);
    }

    protected virtual string GetFormatContent()
    {
        return "{0}";
    }

    protected virtual void Release()
    {
        gameObject.SetActive(false);
        UIHeadNameMgr.Instance.ReleaseHead(type, this);
        _mTargetTrans = null;
    }
}
