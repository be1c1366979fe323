using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Merge
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private Image _fill;
        [SerializeField] private ProgressBarStretch _progressStretcher;
        private Color? _fillColor;

        /// <summary>
        /// Negative values mean "not applicable": the bar shows full and grey. Other values are
        /// clamped to 0–1 and restore the fill's own colour.
        /// </summary>
        public void SetProgress(float value)
        {
            _fillColor = _fillColor ?? _fill.color;

            if (value < 0)
            {
                _fill.fillAmount = 1;
                _fill.color = Color.gray;
                return;
            }

            _fill.fillAmount = Mathf.Clamp01(value);
            _fill.color = _fillColor.Value;
        }

        public void SetStretch(float value)
        {
            _progressStretcher.SetFill(value);
        }

        public void SetProgress(float value, float total)
        {
            // A stretcher, when assigned, takes over and the fill image is not touched. A total of
            // 0 gives infinity or NaN.
            if (_progressStretcher != null)
            {
                SetStretch(value / total);
                return;
            }

            SetProgress(value / total);
        }
    }
}
