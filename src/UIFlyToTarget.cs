/*
 * Three MonoBehaviours for flying item visuals. FlyItem fills an icon and a name label from an
 * item id each time it is enabled. TimeRecycle releases its object through ResourceManager once
 * duration seconds have passed since it was enabled. UIFlyToTarget finds a UI target by tag or
 * name, reparents under it, maps its scene position into UI-camera space, then lerps toward the
 * target over blendTime before enabling its animator.
 */
using UnityEngine;

public class FlyItem : MonoBehaviour
{
    public uint itemId;
    public UISprite itemSpr;
    public UILabel itemName;
    public Vector3 itemOffsets;

    void OnEnable()
    {
        UpdateItemAttr();
    }

    public void UpdateItemAttr()
    {
        // When no item matches itemId, the sprite and label keep whatever they showed before.
        Item baseItem = ItemManager.instance.GetItemByID(itemId);

        if (baseItem != null && itemSpr != null)
        {
            DynamicAtlasMgr.Instance.SetUISprite(itemSpr, baseItem.info.szIconImage, null);

            itemSpr.transform.localScale = Vector3.one;
            itemSpr.transform.localPosition = itemOffsets;
        }
        if (itemName != null && baseItem != null)
        {
            itemName.text = baseItem.info.szName;
            itemName.transform.localScale = Vector3.one;
            itemName.transform.localPosition = itemOffsets;
        }
    }
}

public class TimeRecycle : MonoBehaviour
{
    public string abName;
    public string resName;
    public float duration;
    private float elapsed;
    private bool recycled;

    /// <summary>
    /// Resetting on enable gives a reused object a fresh timer and allows one more release.
    /// </summary>
    private void OnEnable()
    {
        recycled = false;
        elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;

        // The recycled flag limits Release to once per enable, because Update keeps running until
        // the object is deactivated.
        if (duration < elapsed && !recycled)
        {
            recycled = true;

            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, gameObject);
        }
    }
}

public class UIFlyToTarget : MonoBehaviour
{
    public string uiTag;
    public string uiName;

    public float blendTime = 0.5f; // time to move from 2d to 3d
    public float flyTime = 1.0f; // time to fly from start to end

    public Animator animator; //用来播放飞向目标后，目标的动画

    private Camera uiCam;
    private Camera sceneCam;
    private GameObject flyTo;
    private Matrix4x4 invertProjUI;
    private Vector3 currpos;
    private Vector3 startpos;
    private float elapsedTime = 0;

    // Use this for initialization
    void Start()
    {
        animator.enabled = false;
        Init();
    }

    void OnDisalbe()
    {
        animator.enabled = false;
    }

    public void Init()
    {
        // Init resets elapsedTime and looks up the target again, so calling it again restarts the
        // flight.
        uiCam = UIManager.Instance.uicamera;

        elapsedTime = 0;

        animator.enabled = false;
        
        sceneCam = UnityEngine.Camera.main;
        if (!string.IsNullOrEmpty(uiTag))
        {
            var gos = GameObject.FindGameObjectsWithTag(uiTag);
            // When a tag is given, a non-empty uiName selects among the tagged objects; if no name
            // matches, flyTo stays null and the object never flies.
            if (!string.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i != gos.Length; ++i)
                {
                    if (gos[i].name == uiName)
                    {
                        flyTo = gos[i];
                        break;
                    }
                }
            }
            else if (gos.Length > 0)
            {
                // Without a name, the first object returned for the tag is used.
                flyTo = gos[0];
            }
        }
        else
        {
            // Without a tag, the target is found by name through GameObject.Find, which finds
            // active objects only.
            flyTo = GameObject.Find(uiName);
        }
        // If any of the three is missing, Update returns early every frame and the object stays
        // where it is.
        if (uiCam == null || sceneCam == null || flyTo == null)
        {
            Debug.LogWarning(string.Format("Invalid flyto setting {0} {1} {2}", uiCam, sceneCam, flyTo));
            return;
        }
        invertProjUI = uiCam.projectionMatrix.inverse;

        transform.SetParent(flyTo.transform);
        transform.localScale = Vector3.one;

        // Projects the world position through the scene camera to clip space and divides by w to
        // get normalized device coordinates. It then unprojects those coordinates with the UI
        // camera's inverse projection and its camera-to-world matrix to reach the same screen
        // point in UI space, and finally pushes z back by the UI camera's depth range.
        Vector4 p1_clip = sceneCam.projectionMatrix * sceneCam.worldToCameraMatrix * new Vector4(transform.position.x, transform.position.y, transform.position.z, 1);
        Vector3 p1_ndc = new Vector3(p1_clip.x, p1_clip.y, p1_clip.z) / p1_clip.w;
        startpos = uiCam.cameraToWorldMatrix * uiCam.projectionMatrix.inverse * new Vector4(p1_ndc.x, p1_ndc.y, p1_ndc.z, 1);
        startpos.z -= (uiCam.farClipPlane - uiCam.nearClipPlane);
        
    }

    void Update()
    {
        if (uiCam == null || sceneCam == null || flyTo == null)
        {
            return;
        }

        Fly();
    }

    private void Fly()
    {
        Vector3 target = flyTo.transform.position;

        // Lerp clamps t at 1, so once elapsedTime exceeds blendTime the object sits on the target.
        // The target is read again each frame, so the object follows a moving target.
        transform.position = Vector3.Lerp(startpos, target, elapsedTime / blendTime);
        // Scale grows from 0.1 to 1 with depth between the UI near and far planes; for example,
        // with near 0, far 10 and z 5, the scale is 0.55.
        transform.localScale = Vector3.Lerp(0.1f * Vector3.one, Vector3.one, (transform.position.z - uiCam.nearClipPlane) / (uiCam.farClipPlane - uiCam.nearClipPlane));

        // Runs once: the animator is enabled and the position snaps onto the target, while Fly
        // keeps running every frame afterwards.
        if (elapsedTime > blendTime && !animator.enabled)
        {
            animator.enabled = true;
            transform.position = flyTo.transform.position;
        }

        elapsedTime += Time.deltaTime;
    }

    private void MapPos()
    {
        Vector4 temppoint = uiCam.ViewportToWorldPoint(sceneCam.WorldToViewportPoint(currpos));
        transform.position = temppoint;
    }
}
