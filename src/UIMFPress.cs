/*
 * Implements a scratch-off layer. Start copies the cover texture into a writable Texture2D and
 * finds its screen corner; drags map the touch into cover pixels; SetTexture stamps the mask there
 * to clear alpha. Once cleared opaque pixels pass 1% of the cover, it finishes the UIMF window,
 * hides the cover and plays the UIMFMoveEffect after 0.4 s.
 */
using UnityEngine;

public class UIMFPress : MonoBehaviour
{
    bool mCurrPressed = false;

    public UITexture mMask = null;
    public UITexture mUp = null;

    private Texture2D mChange = null;
    private Texture2D mMask2D = null;

    private Vector2 offset;

    /// <summary>
    /// total is set once in Start. curColor only grows, counting pixels that were above 0.8 alpha
    /// when they were cleared.
    /// </summary>
    private int total = 0;      //总像素
    private int curColor = 0;  //当前半透明的像素个数

    public UIMF myMF;
    private int nCount = 0;

    public GameObject guide = null;

    public UIMFMoveEffect meffect = null;
    SfxInstance dragAudio = null;
    void Awake()
    {
        dragAudio = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(4061, eAssetLoadQueue.Front);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(4062, eAssetLoadQueue.Front);
    }

    void OnDestroy()
    {
        if (ResourceManager<AudioClip, SoundEffectMgr>.GetInstance())
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(4061);
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(4062);
        }
        dragAudio = null;        
    }
    void Start()
    {
        total = mUp.mainTexture.width * mUp.mainTexture.height;        
        mMask2D = mMask.mainTexture as Texture2D;        

       
        Texture2D tex_up = mUp.mainTexture as Texture2D;
        // The cover's pixels are copied into a fresh texture that SetPixel can change, and that
        // texture replaces the original on the widget.
        mChange = new Texture2D(mUp.width, mUp.height, tex_up.format, false);        

        Color[] plate = tex_up.GetPixels();
        mChange.SetPixels(0, 0, tex_up.width, tex_up.height, plate);
        mChange.Apply();
        mUp.mainTexture = mChange;


        // Treats the widget as centred on its local position, so subtracting half its size gives
        // the bottom-left corner. That corner's screen position becomes the origin for touch
        // coordinates.
        Vector3 cornerLocal = this.mUp.transform.localPosition - Vector3.right * mUp.width / 2.0f - Vector3.up * mUp.height / 2.0f;

        Vector3 cornerWorld = this.mUp.transform.parent.TransformPoint(cornerLocal);
        Vector3 cornerScreen = UIManager.Instance.uicamera.GetComponent<Camera>().WorldToScreenPoint(cornerWorld);
        this.offset = new Vector2(cornerScreen.x, cornerScreen.y);
    }

    void OnPress(bool isPressed)
    {
        mCurrPressed = isPressed;        
    }

    void OnDrag(Vector2 delta)
    {        
        if (mCurrPressed == false)
            return;
        // The touch offset from the corner, scaled by mZoom, gives cover pixel coordinates;
        // touches outside the cover are ignored.
        Vector2 pos = (UICamera.currentTouch.pos - this.offset) * ScreenInfo.Instance.mZoom;        
        if (pos.x < 0 || pos.x > this.mUp.mainTexture.width || pos.y < 0 || pos.y > this.mUp.mainTexture.height)
            return;

        // Only every second in-bounds drag event scratches, which halves the texture writes and
        // uploads.
        nCount++;
        if (nCount % 2 != 0)
            return;

        SetTexture((int)pos.x, (int)pos.y);


        if (guide.activeSelf)
        {
            guide.SetActive(false);
        }
    }    

    //刮图
    void SetTexture(int nX,int nY)
    {                    
        //访问图像数据，只能访问可写图像，mask已经设置了可写，mUp是动态创建的，所以也是可写的
        //1、不需要放大镜，2、手指遮挡图片
        for (int row = nY - mMask2D.height / 2, nMaskRow = 0; row < nY + mMask2D.height / 2; ++row, ++nMaskRow)
        {
            if (row < 0 || row > this.mUp.mainTexture.height)
                continue;

            for (int col = nX - mMask2D.width / 2, nMaskCol = 0; col < nX + mMask2D.width / 2; ++col, ++nMaskCol)
            {
                if (col < 0 || col > this.mUp.mainTexture.width)
                    continue;

                Color cMask = mMask2D.GetPixel(nMaskCol, nMaskRow);
                Color cChange = mChange.GetPixel(col, row);

                // A pixel is cleared only when its alpha exceeds the mask's red value. Dark mask
                // pixels therefore clear anything visible, white ones nothing, and pixels already
                // at alpha 0 are skipped.
                if (cChange.a <= cMask.r)
                {
                    continue;
                }

                if (cChange.a > 0.8f)
                {
                    this.curColor++;
                }

                mChange.SetPixel(col, row, new Color(cChange.r, cChange.g, cChange.b, 0));                
            }
        }   
      
        mChange.Apply();

        // With a 256 by 256 cover, total is 65536, so the reveal fires once more than 655.36 (that
        // is, 656) counted pixels have been cleared.
        if (this.total * 0.01f < this.curColor)
        {
            myMF.Finish();
            this.mUp.gameObject.SetActive(false);
            this.Invoke("Playeffect", 0.4f);
            if (dragAudio != null && dragAudio.IsPlaying())
            {             
                dragAudio.SetPlayState(false);                
            }
        }
        else
        {
            // The drag sound starts only while scratching is still below the threshold and the
            // sound is not already playing.
            if (dragAudio != null && !dragAudio.IsPlaying())
            {
                dragAudio.Play(false, "AudioSrc");              
            }
        }

    }
    void Playeffect()
    {
        this.meffect.Play();
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(4062);
     }
}
