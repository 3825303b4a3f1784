/*
 * Builds shadow-only copies of an avatar's skinned mesh parts, one per part number, all drawn with
 * a single shared material loaded from Resources. Copies are made only after Open(true), and
 * Open(false) destroys them. After each new copy the component enables itself, so the next
 * LateUpdate moves every copy to the scene-shadow layer and then disables the component again.
 * Cut-scene start and end messages hide and show the copies.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class AvatarShadowMesh : MonoBehaviour {
    private Dictionary<int, SkinnedMeshRenderer> _mAllocGameObject = new Dictionary<int, SkinnedMeshRenderer>();

    /// <summary>
    /// Shared by all instances and loaded once, on the first successful LoadMaterial.
    /// </summary>
    public static Material _shadowMat = null;

    private bool _isOpen = false;

    readonly int _mLayer = Layers.SceneShadow;
    //创建一个混合体
    public void AllocShadowMesh( GameObject avatarmesh, int part )
    {
        if (_isOpen)
        {
            // An existing copy for this part is destroyed before a new one is made, so each part
            // has at most one copy.
            if (_mAllocGameObject.ContainsKey(part))
            {
                Destroy(_mAllocGameObject[part].gameObject);
                _mAllocGameObject.Remove(part);
            }

            if (LoadMaterial())
            {
                GameObject go = GameObject.Instantiate(avatarmesh);
                go.name = string.Format("ms_{0}", part);
                go.transform.SetParent(avatarmesh.transform.parent);
                go.transform.localPosition = avatarmesh.transform.localPosition;

                SkinnedMeshRenderer skin = go.GetComponent<SkinnedMeshRenderer>();
                // 设置渲染参数
                skin.materials = new Material[] { _shadowMat };
                skin.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                skin.skinnedMotionVectors = true;
                skin.updateWhenOffscreen = true;
                skin.receiveShadows = false;
                skin.lightProbeUsage = LightProbeUsage.Off;
                skin.reflectionProbeUsage = ReflectionProbeUsage.Off;
                skin.quality = SkinQuality.Bone1;
                skin.enabled = true;
                _mAllocGameObject[part] = skin;

                // Re-enables the component so that LateUpdate runs once and sets the layer on the
                // new copy.
                this.enabled = true;
            }
        }
    }
    //设置混合体Layer
    void LateUpdate()
    {
        if (_isOpen)
        {
            foreach (SkinnedMeshRenderer skin in _mAllocGameObject.Values)
            {
                if (skin.gameObject != null)
                {
                    skin.gameObject.layer = _mLayer;
                }
            }
        }
        // This runs whether or not the component is open, so it stays off until the next
        // allocation.
        this.enabled = false;
    }
    bool LoadMaterial()
    {
        if (_shadowMat == null)
        {
            _shadowMat = Resources.Load<Material>("Shadow/shadowMat");
        }
        // A failed load leaves _shadowMat null, so nothing is allocated and the next
        // AllocShadowMesh tries the load again.
        return _shadowMat != null;
    }
    public void Release()
    {
        foreach (KeyValuePair<int, SkinnedMeshRenderer> p in _mAllocGameObject)
        {
            if (p.Value != null)
            {
                Destroy(p.Value.gameObject);
            }
        }
        _mAllocGameObject.Clear();
    }

    public void Open(bool isOpen)
    {
        if (!isOpen)
            this.Release();
        _isOpen = isOpen;
    }

    public void Hide(bool hide)
    {
        // Only existing copies are toggled; a copy made while hidden starts enabled.
        foreach (SkinnedMeshRenderer skin in _mAllocGameObject.Values)
        {
            skin.enabled = !hide;
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    void Awake()
    {
        // Subscribed here and removed in OnDestroy, so the static message handlers keep no
        // destroyed component.
        GameMessage<MSG_StartPlayCutScene>.msgHandlers += OnCutSceneStart;
        GameMessage<MSG_EndPlayCutScene>.msgHandlers += OnCutSceneEnd;
    }
    void OnDestroy()
    {
        GameMessage<MSG_StartPlayCutScene>.msgHandlers -= OnCutSceneStart;
        GameMessage<MSG_EndPlayCutScene>.msgHandlers -= OnCutSceneEnd;
    }
    void OnCutSceneStart(MSG_StartPlayCutScene start)
    {
        this.Hide(true);
    }
    void OnCutSceneEnd(MSG_EndPlayCutScene end)
    {
        this.Hide(false);
    }
}
