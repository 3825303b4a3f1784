/*
 * Item slot that can show a particle effect. The effect is loaded on first request and kept as a
 * child for later requests. The bShowParticl flag carries the latest show or hide request to the
 * load callback, so a load that finishes after OnDisable stays hidden.
 */
using UnityEngine;

public class MsgItemIcomData : MonoBehaviour
{

    public UISprite icon;
    public UILabel Num;
    public UISprite stateIcon;
    public UISprite mBg;
    public UISprite mDrawIcon;
    public UILabel mDrawLabel;
    public UILabel mDesc;
    public GameObject mParticle;
    /// <summary>
    /// Records the most recent show request. The load callback reads it, because the effect object
    /// may not exist yet when ShowParticle runs.
    /// </summary>
    bool bShowParticl = false;
    public void ShowParticle()
    {
        bShowParticl = true;
        if (mParticle != null)
        {
            mParticle.SetActive(true);
            return;
        }
        // No particle exists yet, so it is requested. The result comes back through
        // OnResLoadCallback with "Chou_jiang" as customData, which selects the branch that handles
        // it.
        EffectLoad.Instance.InitLocalResource(this, Global.getUIEffectPath("Chou_jiang"), "Chou_jiang", OnResLoadCallback, "Chou_jiang", true, null);
    }

    void OnResLoadCallback(string path, string szName, Object obj, string customData)
    {
        switch (customData)
        {
            case "Chou_jiang":
                mParticle = obj as GameObject;
                // The particle is parented to this item and centred at half scale;
                // resetUIParticleSize receives the same 0.5 factor.
                mParticle.transform.parent = this.transform;
                mParticle.transform.localPosition = Vector3.zero;
                mParticle.transform.localScale = Vector3.one * 0.5f;
                UIBase.resetUIParticleSize(mParticle.transform, 0.5f);
                // Applies the stored flag instead of always showing, so the state matches any
                // OnDisable that ran while loading.
                mParticle.SetActive(bShowParticl);
                break;
        }
    }

    /// <summary>
    /// Hides the particle and clears the request, so re-enabling the item shows nothing until
    /// ShowParticle runs again.
    /// </summary>
    void OnDisable()
    {
        if (mParticle != null)
        {
            mParticle.SetActive(false);
        }
        bShowParticl = false;
    }
}
