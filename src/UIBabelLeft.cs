/*
 * Draws the left panel: three progress bars split at three node layers, the reward node sprites at
 * their ends, and markers for the player and for the top-ranked player. OnInit must run after
 * UIBabelManager has computed progressValue and threeValue, since OnInitProgress copies those into
 * the sliders and OnInitLocation places each marker beside a node when its layer equals a node
 * value, or along the partly filled bar otherwise. A progress-bar effect is loaded asynchronously
 * and positioned by its callback using the foreground widget saved in parent. Clicking the top
 * player's head opens an interaction window by the shown name.
 */
using UnityEngine;
using System.Collections.Generic;
using ManyMgrs;


public class UIBabelLeft : MonoBehaviour
{    
    public GameObject tip;

    public List<RewardProgressBtn> rewardProgressBtns;
    public List<UISlider> sliders;

    public GameObject firstPlayerLocation;
    public GameObject meLocation;

    public UILabel firstName;

    private string ttt = "UI_tong_tian_ta/";
    private string tttJinDuTiao = "UI_jin_du_tiao";

    GameObject eff;

    /// <summary>
    /// Foreground widget of the first unfilled bar, saved before the async load so the callback can
    /// parent and place the effect.
    /// </summary>
    UIWidget parent;

    #region Init
    /// <summary>
    /// Hides the rule tip at start; UIBabel toggles it through the rule buttons.
    /// </summary>
    void Awake()
    {
        ShowTip(false);
    }

    public void ShowTip(bool isShow)
    {
        tip.SetActive(isShow);
    }

    public void OnInit()
    {
        OnInitProgress();
        OnInitLocation();
    }

    private void OnInitLocation()
    {
        // True only when the top player's layer is above the local player's currLayer.
        bool isShowFirst = UIBabelManager.Instance.IsShowFirstPlayer();

        //显示第一名位置信息
        
        
        if (isShowFirst)
        {
            firstPlayerLocation.gameObject.SetActive(true);

            // Children are found by name, so renaming them in the prefab makes Find return null.
            UISprite headSpr = firstPlayerLocation.transform.Find("firstHead").GetComponent<UISprite>();
            UILabel nameLab = firstPlayerLocation.transform.Find("firstName").GetComponent<UILabel>();

            nameLab.text = UIBabelManager.Instance.firstPlayerName;

            DynamicAtlasMgr.Instance.SetUISprite(headSpr, UIHelper.GetJobHeadSprite(UIBabelManager.Instance.firstPlayerJob));

            // Fixed width of 60 regardless of the head sprite set just above.
            headSpr.width = 60;

            // Index of the node whose layer equals the top player's layer, or -1.
            int index = UIBabelManager.Instance.IsThreeNodeFirst();

            List<float> valueList = UIBabelManager.Instance.FirstPlayerProgressValue();

            if (index == -1)
            {
                // valueList holds (segment, fill) pairs for unfilled segments; the first pair
                // picks the slider and the fill, so [1, 0.5, 2, 0] puts the marker halfway along
                // slider 1.
                NotNodeHandle(sliders[((int)valueList[0])].foregroundWidget, valueList[1], firstPlayerLocation);
            }
            else
            {
                NodeHandle(rewardProgressBtns[index].one, firstPlayerLocation);
            }
        }
        else
        {
            firstPlayerLocation.gameObject.SetActive(false);
        }

        
        //显示自己位置信息
        int index1 = UIBabelManager.Instance.IsThreeNodeMe();
        // When the player's layer is not a node, the marker sits on the first slider whose value
        // is below 1, at that slider's value.
        if (index1 == -1)
        {
            int index = UIBabelManager.Instance.GetProgressNotOne();
            UISlider slider = sliders[index];
            NotNodeHandle(slider.foregroundWidget, slider.value, meLocation);
        }
        else
        {
            NodeHandle(rewardProgressBtns[index1].one, meLocation);
        }
    }

    /// <summary>
    /// Moves obj beside the node sprite with integer half widths: x is half the node width plus
    /// half obj's width plus the node center x, y the node center. For node width 40 centered at x
    /// 10 and obj width 60, x = 20 + 30 + 10 = 60.
    /// </summary>
    private void NodeHandle(UISprite node, GameObject obj)
    {
        obj.transform.SetParent(node.transform.parent);

        obj.transform.localPosition = new Vector3(node.width / 2 + obj.GetComponent<UISprite>().width / 2 + node.localCenter.x,
                                                   node.localCenter.y,
                                                   obj.transform.localPosition.z);
    }

    /// <summary>
    /// Same horizontal offset as NodeHandle, but the height follows the bar fill through
    /// LocationPosition, so value 0.5 stays at the widget's center height.
    /// </summary>
    private void NotNodeHandle(UIWidget node, float value, GameObject obj)
    {
        obj.transform.SetParent(node.transform.parent);

        obj.transform.localPosition =
            UIBabelManager.Instance.LocationPosition(node.localCenter + new Vector3(obj.GetComponent<UISprite>().width / 2 + node.width / 2, 0),
                                                     node.height,
                                                     value);
    }

    /// <summary>
    /// Requires progressValue and threeValue to hold three entries each, which the manager's
    /// ProgressValue and ProgressThreeValue always add.
    /// </summary>
    private void OnInitProgress()
    {
        sliders[0].value = UIBabelManager.Instance.progressValue[0];
        sliders[1].value = UIBabelManager.Instance.progressValue[1];
        sliders[2].value = UIBabelManager.Instance.progressValue[2];
        
        CheckSliderValue(rewardProgressBtns[0],
                        UIBabelManager.Instance.progressValue[0],
                        UIBabelManager.Instance.threeValue[0]);

        CheckSliderValue(rewardProgressBtns[1],
                        UIBabelManager.Instance.progressValue[1],
                        UIBabelManager.Instance.threeValue[1]);

        CheckSliderValue(rewardProgressBtns[2],
                        UIBabelManager.Instance.progressValue[2],
                        UIBabelManager.Instance.threeValue[2]);

        // No bar effect when the player's layer sits exactly on a node, where the marker is drawn
        // beside the node instead.
        if (UIBabelManager.Instance.IsShowProgressEff())
        {
            int index = UIBabelManager.Instance.GetProgressNotOne();

            // -1 means all three bars are full, so there is no partial fill to mark.
            if (index != -1)
            {
                 parent = sliders[index].foregroundWidget;

                ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(Global.getUIEffectPath(ttt + tttJinDuTiao).ToLower(),
                                                     tttJinDuTiao,
                                                    new ResourceLoadCallback(EffLoadCallback),
                                                    parent);
            }
        }

    }

    void EffLoadCallback(UnityEngine.Object rObj, string rAssetBundleName, string rAssetName, object rArg)
    {
        if (rObj != null)
        {
            eff = Instantiate(rObj as GameObject);

            eff.transform.SetParent(parent.transform);

            eff.transform.localScale = Vector3.zero;

            // The foreground's parent rect must carry the UISlider whose value sets the effect's
            // height along the bar.
            UISlider slider = parent.parent.GetComponent<UISlider>();

            eff.transform.localPosition = UIBabelManager.Instance.LocationPosition(parent.localCenter,
                                                                     parent.height,
                                                                     slider.value);


            //截放资源
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(Global.getUIEffectPath(ttt + tttJinDuTiao).ToLower(),
                                                            tttJinDuTiao,
                                                            rObj as GameObject);
        }
    }

    /// <summary>
    /// A segment counts as reached only at exactly 1, when sprite two replaces sprite one; the
    /// label shows the node layer, for example 20, 30 or 40.
    /// </summary>
    private void CheckSliderValue(RewardProgressBtn rewardUI, float progressValue, int number)
    {
        bool isOne = progressValue == 1;
        rewardUI.one.gameObject.SetActive(!isOne);
        rewardUI.two.gameObject.SetActive(isOne);
        rewardUI.nubmer.text = number.ToString();
    }

    [System.SerializableAttribute]
    public class RewardProgressBtn
    {
        public UISprite one;
        public UISprite two;
        public UILabel nubmer;
    }

    #endregion

    public void OnDestroy()
    {

    }

    /// <summary>
    /// Uses the label text trimmed; nothing opens when it is empty or only whitespace.
    /// </summary>
    public void OnClickPlayerHead()
    {
        var res = firstName.text.Trim();
        if(!string.IsNullOrEmpty(res))
            UIManager.Instance.OpenPlayerInteractUI( res, eInteractCallUI.TTT);
    }
}
