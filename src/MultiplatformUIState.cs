/*
 * Each time the object is enabled on Android or in the Windows or macOS editor, fires the
 * Animator's "Android" trigger. On other platforms no trigger is set, so the animator keeps its
 * own default state.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MultiplatformUIState : MonoBehaviour
{
    private Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnEnable() {
        if (Application.platform == RuntimePlatform.Android || 
            Application.platform == RuntimePlatform.WindowsEditor || 
            Application.platform == RuntimePlatform.OSXEditor) {
            _animator.SetTrigger("Android");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
