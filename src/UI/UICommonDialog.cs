/*
 * A confirm/cancel dialog that reports the player's choice through DialogResult and then destroys
 * its own GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UICommonDialog : UIForm
    {
        [SerializeField, DisplayName("對話框標題")] private Text textTitle = null;
        [SerializeField, DisplayName("對話框訊息")] private Text textMessage = null;

        [SerializeField, DisplayName("確認按鈕")]
        private Button buttonConfirm = null;

        [SerializeField, DisplayName("取消按鈕")]
        private Button buttonCancel = null;

        /// <summary>
        /// Raised once with true for confirm or false for cancel. It is cleared right after firing,
        /// so subscribers are not kept past that single result.
        /// </summary>
        public event Action<bool> DialogResult;

        private GameObject prefab;

        public string Title
        {
            get => textTitle.text;
            set { textTitle.text = value; }
        }

        public string Message
        {
            get => textMessage.text;
            set { textMessage.text = value; }
        }

        public void OnConfirmClick()
        {
            if (DialogResult != null)
            {
                DialogResult(true);
                DialogResult = null;
            }

            // The dialog destroys itself whether or not anything subscribed.
            Destroy(gameObject);
        }

        public void OnCancelClick()
        {
            if (DialogResult != null)
            {
                DialogResult(false);
                DialogResult = null;
            }

            Destroy(gameObject);
        }

        public void DisableButtons()
        {
            // Unity's object truth test skips buttons that are unassigned or destroyed.
            if (buttonConfirm) buttonConfirm.gameObject.SetActive(false);
            if (buttonCancel) buttonCancel.gameObject.SetActive(false);
        }
    }
}
