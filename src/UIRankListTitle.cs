/*
 * Builds the header row of the rank list from a RankTypeTemplate. Each field's wide value is
 * treated as a percentage of the distance between tfLeft and tfRight. Title fields are cloned from
 * the hidden template and placed end to end, and any fields from an earlier call are destroyed
 * first.
 */
using UnityEngine;

public class UIRankListTitle : MonoBehaviour
{
    public UIRankListTitleField fieldTemplate;

    public Transform tfLeft;

    public Transform tfRight;

    public UIRankListTitleField[] fields;

    private float totalLen;

    public RankTypeTemplate rt;

    private void Awake()
    {
        fieldTemplate.gameObject.SetActive(value: false);
    }

    public void Set(RankTypeTemplate rt)
    {
        totalLen = tfRight.localPosition.x - tfLeft.localPosition.x;
        if (fields != null)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                Object.Destroy(fields[i].gameObject);
            }
        }
        fields = new UIRankListTitleField[rt.fields.Length];
        float nextFromX = tfLeft.localPosition.x;
        for (int j = 0; j < rt.fields.Length; j++)
        {
            UIRankListTitleField component = fieldTemplate.Clone(base.gameObject).GetComponent<UIRankListTitleField>();
            component.gameObject.SetActive(value: true);
            // With a totalLen of 600 and a wide of 25, the field is 150 wide, and the next field
            // starts where this one ends.
            float width = rt.fields[j].wide / 100f * totalLen;
            float fromX = nextFromX;
            float toX = fromX + width;
            // Every field except the last one shows a split line at its right edge.
            component.Set(rt.fields[j].title, fromX, toX, j != rt.fields.Length - 1);
            fields[j] = component;
            nextFromX = toX;
        }
    }
}
