/*
 * Forwards text and color to the TMP_Text on the same object, looking it up on first use.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class TextAdapter : MonoBehaviour
    {
        private TMP_Text _text;

        /// <summary>
        /// The lookup runs again whenever the cached field is null.
        /// </summary>
        private TMP_Text Text => _text != null ? _text : _text = GetComponent<TMP_Text>();

        public string text
        {
            get => Text.text;
            set => Text.text = value;
        }

        public Color color
        {
            get => Text.color;
            set => Text.color = value;
        }
    }
}
