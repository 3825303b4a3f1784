/*
 * Holds the references for a slot info popup, with name, description and current and next-level
 * property labels in scroll views, and closes it by deactivating.
 */
using UnityEngine;

public class UISkillInfo : MonoBehaviour
{
    public GameObject SkillInfoObj;//存放插槽描述的容器，用作滚动范围
    public UILabel SkillNameLabel;//插槽名
    public UILabel SkillDesLabel;//插槽描述
    public UIScrollView CurSkillInfoView;//当前插槽信息滚动
    public UILabel CurSkillMagicLabel;//插槽增添属性描述
    public GameObject NextSkillInfoObj;//下一级插槽信息容器，用作滚动范围
    public UIScrollView NextSkillInfoView;//下一级插槽信息滚动
    public UILabel NextSkillMagicLabel;//下一级插槽增添属性描述
    public void ClosePage()
    {
        gameObject.SetActive(false);
    }

}
