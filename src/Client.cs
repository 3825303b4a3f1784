using UnityEngine;

/// <summary>
/// The splash logo of the boot scene: it stays up for logoTime seconds at least, and the
/// configuration loading (LoadCfgState) closes it once the login background is there.
/// </summary>
public class Client : MonoBehaviour
{
    public static Client Instance;

    public GameObject logo;
    public float logoTime = 2f;

    private float mShowTime;

    public bool canCloseLogo
    {
        get { return Time.realtimeSinceStartup - mShowTime >= logoTime; }
    }

    void Awake()
    {
        Instance = this;
        mShowTime = Time.realtimeSinceStartup;
    }

    public void CloseLoGo()
    {
        if (logo != null)
        {
            Destroy(logo);
            logo = null;
        }
    }
}
