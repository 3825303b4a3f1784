/*
 * Inspector references for one row of a record ranking list: rank label and sprite, record, names,
 * kill count, level text, and the extBg and isMeFlag objects.
 */
using UnityEngine;

public class RecordRankItem : MonoBehaviour
{
    public UILabel rankLab;
    public UISprite rankSpr;
    public UILabel recordLab;
    public UILabel fakeName;
    public UIMainGeneralItem realName;
    public UILabel killLab;
    public UILabel lvDesc;
    public GameObject extBg;

    public GameObject isMeFlag;
}
