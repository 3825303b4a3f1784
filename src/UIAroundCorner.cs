using UnityEngine;

/// <summary>
/// Moves flyer along the target widget's corners, in the order of localCorners, at a constant
/// speed.
/// </summary>
public class UIAroundCorner : MonoBehaviour {
    public GameObject flyer;//个体
    public UIWidget target;
    public float speed = 250;//速度
    int index;//角的位置
    TweenPosition tp;

    void OnDisable()
    {
        if (flyer)
        {
            flyer.SetActive(false);
        }
    }
    public void Begin(UIWidget target)
    {
        
        // Calling again with the same target while flyer is already moving does nothing, so the
        // loop is not restarted.
        if (this.target == target && flyer.activeInHierarchy)
        {//如果目标未变
            return;
        }
        this.target = target;
        if (!target)
        {
            Debug.LogError("UIAroundCorner need a UIWidget");
            return;
        }
        if (!flyer)
        {
            Debug.LogError("UIAroundCorner need a Arounder GameObject");
            return;
        }
        //using the left-bottom corner as the start point
        index = 0;
        flyer.SetActive(true);
        //setup the flyer position
        flyer.transform.parent = target.transform.parent;//本地父级与目标一致
        flyer.transform.localPosition = target.transform.localPosition + target.localCorners[index];//当前本地位置=目标本地位置+拐角偏移量

        //flyer move to the next corner
        float distance = (flyer.transform.localPosition - (target.transform.localPosition + target.localCorners[index + 1])).magnitude;//起点到中点的距离（机构体再向右移一个）
        //小轮移动相应偏移量+视觉上的速度
        float duration = distance / speed;//时间=相对距离/速度
        // The index is advanced inside the call, to 1, so OnCorner continues from the second
        // corner. Only this first tween gets the OnCorner callback.
        tp = TweenPosition.Begin(flyer, duration, target.transform.localPosition + target.localCorners[index = index + 1]);
        tp.from = flyer.transform.localPosition;
        //每移动一个距离，增加一次index，接下来在OnCorner方法里执行计算
        EventDelegate.Add(tp.onFinished, OnCorner);

    }

    public void End()
    {
        if (flyer)
        {
            flyer.SetActive(false);
        }
    }

    void OnCorner()
    {
        //moving on X axis and Y axis
        index = (index + 1) % target.localCorners.Length;

        //flyer move to the next corner
        float distance = (flyer.transform.localPosition - (target.transform.localPosition + target.localCorners[index])).magnitude;
        float duration = distance / speed;
        // This is the same TweenPosition component, so the onFinished added in Begin fires again
        // and the loop keeps going.
        TweenPosition.Begin(flyer, duration, target.transform.localPosition + target.localCorners[index]);
    }
}
