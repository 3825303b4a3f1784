/*
 * On Start, replaces the text of a UILabel on the same object with StringsMgr's text for
 * languageId, unless languageId is empty or no label exists.
 */
using UnityEngine;

public class UIString : MonoBehaviour
{
    public string languageId = "";
    void Start()
    {
        UILabel label = this.GetComponent<UILabel>();
        if (!languageId.Equals("") && label != null)
        {
            label.text = StringsMgr.GetString(languageId);
        }
    }
}
