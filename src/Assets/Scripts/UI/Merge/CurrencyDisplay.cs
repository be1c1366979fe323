/*
 * Keeps the gold, gem and gold-per-second labels in step with MergeProgress. InternalInit
 * subscribes to the gold and gem change events and fills every label from the current values, and
 * InternalOnDestroy removes the same two handlers. A gold change tweens the shown figure from the
 * old amount to the new one over _gainAnimationTime. The tween ignores time scale, so it keeps
 * counting while the game is paused, and the new balance is passed on to analytics.
 */
using System;
using System.Collections;
using Assets.Game.Scripts.UI;
using Assets.Scripts._1_Merge.Meta;
using System.Numerics;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.UI.Merge
{
    public class CurrencyDisplay : MonoSingleton<CurrencyDisplay>
    {
        [SerializeField] private TextMeshProUGUI _goldText;
        [SerializeField] private TextMeshProUGUI _gemsText;
        [SerializeField] private float _gainAnimationTime = 0.4f;
        [SerializeField] private HitScaler _coinHitScaler;
        [SerializeField] private TextMeshProUGUI _goldPerSecondText;

        private BigInteger _currentDisplayAmount;
        private Coroutine _animationCoroutine;

        protected override void InternalInit()
        {
            MergeProgress.Instance.GoldChanged += OnGoldChanged;
            MergeProgress.Instance.GemsChanged += OnGemsChanged;

            // Initial gold is written directly, without the tween, so the label is correct from
            // the first frame.
            SetCurrentlyDisplayedGoldAmount(MergeProgress.Instance.Gold);
            OnGemsChanged(MergeProgress.Instance.Gems);
            UpdateGoldPerSecond();
        }

        private void OnGoldChanged(BigInteger previousAmount, BigInteger newAmount)
        {
            _coinHitScaler.Hit(1);

            // Gold tweens are bound to the per-second label's object, so cancelling there stops a
            // count still running before the new one starts from previousAmount.
            LeanTween.cancel(_goldPerSecondText.gameObject);
            BigInteger animatedAmount = previousAmount;
            LeanTween.value(_goldPerSecondText.gameObject, 0f, 1f, _gainAnimationTime).setOnUpdate(val =>
            {
                // BigInteger cannot be multiplied by a float, so progress becomes whole
                // thousandths. Example: going from 100 to 200 at val 0.5 gives 100*1000 + 100*500
                // = 150000, which is 150 after the division.
                animatedAmount = previousAmount * 1000 + (newAmount - previousAmount) * Mathf.RoundToInt(val * 1000f);
                animatedAmount /= 1000;
                SetCurrentlyDisplayedGoldAmount(animatedAmount);
            }).setIgnoreTimeScale(true);

            AnalyticsManager.SetCoinBalance((float)newAmount);
        }

        private void OnGemsChanged(int currentGems)
        {
            _gemsText.text = currentGems.ToString("N0"); // adds delimiters whilst formatting as a number
            AnalyticsManager.SetGemBalance(currentGems);
        }

        private IEnumerator AnimateGoldGain(BigInteger newAmount)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            SetCurrentlyDisplayedGoldAmount(newAmount);
        }

        private void SetCurrentlyDisplayedGoldAmount(BigInteger gold)
        {
            _currentDisplayAmount = gold;
            _goldText.text = EconomyUtils.BigNumberToString(gold);
        }

        protected override void InternalOnDestroy()
        {
            MergeProgress.Instance.GoldChanged -= OnGoldChanged;
            MergeProgress.Instance.GemsChanged -= OnGemsChanged;
        }
        
        public void UpdateGoldPerSecond()
        {
            string perSec = EconomyUtils.BigNumberToString(RewardManager.instance.GetTotalGoldPerSecond());
            _goldPerSecondText.text = $"{perSec} / sec";
            
            // Each rate refresh also passes the current day of earnings to the offline-earnings
            // notification.
            NotificationManager.SetOfflineEarningsNotification(OfflineManager.instance.GetDayOfEarnings());
        }
    }
}
