/*
 * Plays sounds by type on one of five audio sources chosen by channel. Clips come from the sound
 * library, with a random clip picked per play. The last SoundPlayer to wake becomes the static
 * instance. It also plays the merge and level-up sounds in response to those game events.
 */
using System.Linq;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer instance;

    [SerializeField]
    private AudioSource _weaponsAS;

    [SerializeField]
    private AudioSource _explosionsAS;

    [SerializeField]
    private AudioSource _uiAS;

    [SerializeField]
    private AudioSource _coinsAS;

    [SerializeField]
    private AudioSource _monstersAS;

    [SerializeField]
    private SoundLibrary _library;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Subscribed in Start rather than Awake, so MergeProgress.Instance is read only after
        // every object's Awake has run; OnDestroy removes both handlers.
        MergeTurretInstanceUi.MergeIntoLevel += OnMerge;
        MergeProgress.Instance.PlayerLevelUp += OnLevelUp;
    }

    private void OnDestroy()
    {
        MergeTurretInstanceUi.MergeIntoLevel -= OnMerge;
        MergeProgress.Instance.PlayerLevelUp -= OnLevelUp;
    }

    private void OnLevelUp(int level)
    {
        PlaySoundByType(SoundType.LevelUP, SoundChannel.UI);
    }

    private void OnMerge(int level)
    {
        PlaySoundByType(SoundType.Merge, SoundChannel.UI);
    }

    public void PlaySoundByType(SoundType type, SoundChannel channel)
    {
        // Only the first set with a matching type is used; later sets of the same type are
        // ignored.
        var set = _library.SoundSets.FirstOrDefault(c => c.Type == type);
        // The upper bound of the integer Random.Range is exclusive, so three clips give an index
        // from 0 to 2.
        var soundToPlay = set.Clips[Random.Range(0, set.Clips.Length)];

        AudioSource source;
        switch(channel){
            case SoundChannel.Weapons:
            source = _weaponsAS;
            break;
            case SoundChannel.UI:
            source = _uiAS;
            break;
            case SoundChannel.Coins:
            source = _coinsAS;
            break;
            case SoundChannel.Monsters:
            source = _monstersAS;
            break;
            case SoundChannel.Explosions:
            source = _explosionsAS;
            break;
            // Any channel not listed plays on the UI source.
            default:
            source = _uiAS;
            break;
        }
        // PlayOneShot lets sounds overlap on the same source instead of cutting off the one
        // already playing.
        source.PlayOneShot(soundToPlay);
    }
}
