using System;
using UnityEngine;

namespace FendeDex
{
    /// <summary>
    /// The family announcement box: shows the announcement, lets members with the right edit it,
    /// and hands the typed text to onClickAcceptBtn when the accept button is clicked.
    /// </summary>
    public class UINoticeWidget : MonoBehaviour
    {
        [SerializeField]
        UIInput _mInput;

        [SerializeField]
        GameObject _mAcceptBtn;

        public Action<string> onClickAcceptBtn;

        void Awake()
        {
            UIEventListener.Get(_mAcceptBtn).onClick = OnClickAccept;
        }

        public void Show(string notice, bool editable)
        {
            _mInput.value = notice ?? string.Empty;
            _mInput.enabled = editable;
            _mAcceptBtn.SetActive(editable);
        }

        void OnClickAccept(GameObject go)
        {
            if (onClickAcceptBtn != null)
            {
                onClickAcceptBtn(_mInput.value);
            }
        }
    }
}
