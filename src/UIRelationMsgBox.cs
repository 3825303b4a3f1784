/*
 * Shows a shared relation confirmation box. The static Show fills the title and content and stores
 * an action and its RoleRelation argument on the instance. OnClickEvent, keyed by the clicked
 * object's name, runs that action on confirm and hides the box on either button.
 */
using UnityEngine;
using Relations;

public class UIRelationMsgBox : MonoBehaviour {

    private static UIRelationMsgBox instance;

    public UILabel lblContent;
    public UILabel lblTitle;
    public UILabel lblOkButton;
    public UILabel lblCancelButton;

    private System.Action<KRelationList.RoleRelation> _okAction;
    private KRelationList.RoleRelation _okParameter;

    public UIRelationMsgBox()
    {
        // The static field is set as each component is constructed, so Show always targets the
        // most recently constructed box.
        instance = this;
    }

    public static void Show(string title, string content, System.Action<KRelationList.RoleRelation> okAction, KRelationList.RoleRelation okParameter)
    {
        instance.lblTitle.text = title;
        instance.lblContent.text = content;
        instance._okAction = okAction;
        instance._okParameter = okParameter;
        instance.gameObject.SetActive(true);
    }

    public void OnClickEvent(GameObject go)
    {
        switch (go.name)
        {
            case "btnOk":
                // The stored action receives the stored parameter before the box hides. Any name
                // other than the two buttons throws.
                _okAction(_okParameter);
                gameObject.SetActive(false);
                break;
            case "btnCancel":
                gameObject.SetActive(false);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
