/*
 * Shows a short toast: ShowMessage puts the text for a message type on the panel, shows the panel
 * and starts a timer that hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class MessagePrompter : MonoSingleton<MessagePrompter>
    {
        [SerializeField] private GameObject _panel;
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private List<string> _messages = new List<string>
        {
            "Not enough coins!",
            "Not enough gems!",
            "No free slots!",
            "Purchase failed",
            "Purchase completed!",
            "No videos available"
        };

        private Coroutine _hideCoroutine;

        public void ShowMessage(MessageType type, float seconds)
        {
            // The enum's integer value indexes the list, so entries must stay in MessageType
            // order; an out-of-range value throws.
            _messageText.text = _messages[(int)type];
            _panel.SetActive(true);

            // A new message cancels the pending hide, so it gets its own full duration.
            if (_hideCoroutine != null)
                StopCoroutine(_hideCoroutine);

            _hideCoroutine = StartCoroutine(HideAfter(seconds));
        }

        private IEnumerator HideAfter(float seconds)
        {
            // Real time is used, so the panel still hides while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(seconds);
            _panel.SetActive(false);
            _hideCoroutine = null;
        }

        protected override void InternalInit()
        {
            _panel.SetActive(false);
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
