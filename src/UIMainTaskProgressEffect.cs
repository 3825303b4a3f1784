/*
 * Moves a filled sprite's fillAmount up toward a target at effectMoveSpeed per second, and stays
 * enabled only while it is still catching up. A target that is lower, or less than 0.001 higher,
 * is applied at once.
 */
using UnityEngine;

public class UIMainTaskProgressEffect : MonoBehaviour {

    public float effectMoveSpeed = 0.05f;
    private float dstFillAmount;
    public UISprite spProgress;

    void Awake()
    {
        this.enabled = false;
    }

    public void SetProgress(float p)
    {       
        float curFillAmount = spProgress.fillAmount;
        if (p - curFillAmount < 0.001f)
        {
            spProgress.fillAmount = p;
            this.enabled = false;
            return;
        }
        
        dstFillAmount = p;
        this.enabled = true;
    }
	
	public void Update () {
        if (spProgress.fillAmount < dstFillAmount)
        {
            spProgress.fillAmount += Time.deltaTime * effectMoveSpeed;
        }
        else
        {
            // Snaps to the target, removing any overshoot from the last step.
            spProgress.fillAmount = dstFillAmount;
            this.enabled = false;
        }
    }
}
