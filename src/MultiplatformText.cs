/*
 * On Start, writes the Android text into the sibling TextAdapter when running on Android, and the
 * iOS text on any other platform, editors included.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextAdapter))]
public class MultiplatformText : MonoBehaviour
{
    [SerializeField]
    [TextArea(15,20)]
    private string _iosText;
    [SerializeField]
    [TextArea(15, 20)]
    private string _androidText;

    private TextAdapter _adapter;

    void Start()
    {
        _adapter = GetComponent<TextAdapter>();
        _adapter.text = Application.platform == RuntimePlatform.Android ?
            _androidText : _iosText;
    }
}
