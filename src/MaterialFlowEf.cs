/*
 * Adds a scrolling extra material to a weapon's skinned meshes. Init supplies the effect path and
 * the weapon before Start, which loads the effect asynchronously. The loaded object's MaterialRef
 * provides the material and scroll speeds. SetBind(true) appends that material to every skinned
 * renderer under the weapon, and Update moves the main texture offset of those appended instances.
 * OnDestroy unbinds the material and hands the effect back to EffectLoad.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MaterialFlowEf : MonoBehaviour
{
    public void Init(string path, GameObject weaponRoot)
    {
        _mAllMats = new List<Material>();
        _mMatRef = null;
        _mEfPath = path;
        _mWeapon = weaponRoot;
    }

    public void SetBind(bool bind)
    {
        _mAllMats.Clear();
        if (_mMatRef != null)
        {
            SkinnedMeshRenderer[] srs = _mWeapon.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i != srs.Length; i++)
            {
                List<Material> mts = new List<Material>(srs[i].materials);
                if (!bind)
                {
                    // Unbinding keeps only the first material slot, so any other slots are dropped
                    // along with the appended one.
                    mts = new List<Material>();
                    mts.Add(srs[i].materials[0]);
                    _mBinded = false;
                }
                else
                {
                    mts.Add(_mMatRef.mat);
                    _mBinded = true;
                }

                srs[i].materials = mts.ToArray();
                if (bind)
                {
                    // The material is read back from the renderer after assignment, so the list
                    // holds the instance the renderer actually uses, whose offset Update changes.
                    _mAllMats.Add(srs[i].materials[srs[i].materials.Length - 1]);
                }
            }
        }
        else
        {
            // Without a loaded MaterialRef, nothing is attached.
            _mBinded = false;
        }
    }

    void Start()
    {
        EffectLoad.Instance.InitLocalResource(this, _mEfPath, Path.GetFileNameWithoutExtension(_mEfPath), OnResLoad, string.Empty);
    }

    private void OnResLoad(string path, string name, UnityEngine.Object obj, string customData)
    {
        GameObject go = obj as GameObject;

        if (go != null)
        {
            _mMatRef = go.GetComponent<MaterialRef>();
            if (_mMatRef == null)
            {
                // A loaded object without a MaterialRef is returned to EffectLoad straight away,
                // and nothing is bound.
                EffectLoad.Instance.DiscardUsage(obj);
                Debug.LogError(string.Format(" Material ref is null at path {0} ", _mEfPath));
                return;
            }

            if (_mWeapon != null)
            {
                SetBind(true);
            }

            // The effect object is parented under this component so it stays alive with it.
            go.transform.parent = transform;
        }
    }

    void Update()
    {
        if (_mMatRef != null)
        {
            // Offsets accumulate without wrapping; for example, speedX 0.5 gives an X offset of
            // 1.0 after two seconds.
            _mX += Time.deltaTime * _mMatRef.speedX;
            _mY += Time.deltaTime * _mMatRef.speedY;
            for (int i = 0; i != _mAllMats.Count; i++)
            {
                _mAllMats[i].SetTextureOffset("_MainTex", new Vector2(_mX, _mY));
            }
        }
    }

    void OnDestroy()
    {
        if (_mWeapon != null)
        {
            SetBind(false);
        }

        if (_mMatRef != null)
        {
            EffectLoad.Instance.DiscardUsage(_mMatRef.gameObject);
        }
    }

    private string _mEfPath;
    private GameObject _mWeapon;
    private MaterialRef _mMatRef;
    private List<Material> _mAllMats;
    private bool _mBinded = false;
    private float _mX = 0f;
    private float _mY = 0f;
}
