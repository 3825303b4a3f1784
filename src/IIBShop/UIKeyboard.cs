using UnityEngine;
using System;

namespace IIBShop
{
    /// <summary>
    /// Pop-up number keypad: a click on one of its keys (KeyChar) calls onClickNumKey with that key,
    /// the delete and confirm buttons call onClickDelBtn and onClickSureBtn. The window that shows
    /// it sets the three.
    /// </summary>
    public class UIKeyboard : MonoBehaviour
    {
        public GameObject mDelBtn;
        public GameObject mSureBtn;

        public Action<KeyChar> onClickNumKey;
        public Action onClickDelBtn;
        public Action onClickSureBtn;

        void Awake()
        {
            KeyChar[] keys = GetComponentsInChildren<KeyChar>(true);
            for (int i = 0; i < keys.Length; ++i)
            {
                UIEventListener.Get(keys[i].gameObject).onClick = OnClickKey;
            }
            if (mDelBtn != null) UIEventListener.Get(mDelBtn).onClick = OnClickDel;
            if (mSureBtn != null) UIEventListener.Get(mSureBtn).onClick = OnClickSure;
        }

        void OnClickKey(GameObject go)
        {
            if (onClickNumKey != null) onClickNumKey(go.GetComponent<KeyChar>());
        }

        void OnClickDel(GameObject go)
        {
            if (onClickDelBtn != null) onClickDelBtn();
        }

        void OnClickSure(GameObject go)
        {
            if (onClickSureBtn != null) onClickSureBtn();
        }
    }
}
