using UnityEngine;

/// <summary>
/// One line of the guild boss damage ranking window: rank, name and damage.
/// </summary>
public class FamilyBossDamageRankItem : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel damageLabel;

    public void SetData(FamilyBossDamageRankData data, int rank, FamilyBossRankType type)
    {
        rankLabel.text = rank.ToString();
        nameLabel.text = data.name;
        damageLabel.text = data.damage.ToString();
    }
}
