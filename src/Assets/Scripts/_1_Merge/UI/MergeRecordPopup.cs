/*
 * Shows the stats popup for a newly reached turret level while the game is paused. Show scores the
 * level's prefab against the bests in MergeTurretAccess and fills the power and speed bars. It
 * then names the level, shows a shop hint, hands the turret to UnlockCamera, plays a sound and
 * reports analytics; Close unpauses and hides both.
 */
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.UI.Merge;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts._1_Merge.UI
{
    public class MergeRecordPopup : MonoSingleton<MergeRecordPopup>
    {
        [SerializeField] private ProgressBar _powerBar;
        [SerializeField] private ProgressBar _speedBar;
        [SerializeField] private TextMeshProUGUI _levelText;
        [SerializeField] private GameObject _newInShop;
        [SerializeField] private Image _newInShopThumbnail;
        
        public void Close()
        {
            UnlockCamera.instance.Close();
            TimeManager.instance.SetPause(false);
            gameObject.SetActive(false);
        }

        public void Show(int level)
        {
            TimeManager.instance.SetPause(true);
            MergeTurret prefab = MergeTurretAccess.GetTurretPrefab(level);
            float turretCooldown = prefab.GetComponent<Cooldown>().CooldownTime;
            // A shorter cooldown scores higher: a fastest cooldown of 0.5 against this turret's
            // 1.0 gives 0.5.
            float relativeSpeed = MergeTurretAccess.ShortestTurretCooldown / turretCooldown;
            // Power is per-shot damage over the best: 10 per second times 1 second against a best
            // of 40 gives 0.25.
            float relativePower = (prefab.DamagePerSecond * turretCooldown) / MergeTurretAccess.HighestTurretPower;

            _powerBar.SetProgress(relativePower);
            _speedBar.SetProgress(relativeSpeed);

            var data = ContentDataManager.instance.GetRobotDataOfLevel(level);
            // Falls back to "Level N" when the content data has no name.
            string name = !data.Name.IsNullOrEmpty()
                            ? data.Name
                            : $"Level {level}";
            _levelText.text = name;

            gameObject.SetActive(true);
            
            // The shop hint appears from highest level 5 on and shows the robot two levels below
            // it: at 7 it shows the thumbnail of level 5.
            _newInShop.SetActive(MergeProgress.Instance.HighestUpgradeLevel >= 5);
            if (MergeProgress.Instance.HighestUpgradeLevel >= 5)
            {
                _newInShopThumbnail.sprite =
                    ContentDataManager.instance.GetRobotDataOfLevel(MergeProgress.Instance.HighestUpgradeLevel - 2)
                                      .Thumbnail;
            }

            UnlockCamera.instance.DisplayTurret(level);
            
            SoundPlayer.instance.PlaySoundByType(SoundType.UnlockRobot, SoundChannel.UI);
            AnalyticsManager.SetMaxRobotLevel(level);
            AnalyticsManager.SendNewItemUnlockedEvent();
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
