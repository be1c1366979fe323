/*
 * A share button that shows a platform-specific icon and a "+ N" reward label. A click disables
 * the button, builds a native share with the product name, title and text, and waits 0.4 real
 * seconds. It then opens the share sheet, re-enables the button and raises DidShare.
 */
using Assets.Scripts.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ShareButton : MonoBehaviour
{
    [SerializeField]
    private int _currencyPrize = 100;

    private Button _button;
    [SerializeField]
    private Image _iconImage;

    [SerializeField]
    private Sprite _iOSBtnSprite;

    [SerializeField]
    private Sprite _androidBtnSprite;

    [SerializeField]
    private string _shareTitle;

    [SerializeField]
    private TextAdapter _priceText;

    [SerializeField]
    private string _prefedText;


    public static event Action DidShare;

    // Start is called before the first frame update
    void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnButtonClick);
        _iconImage.sprite = Application.platform == RuntimePlatform.Android ? _androidBtnSprite : _iOSBtnSprite;
        // For example, a prize of 100 shows "+ 100". The prize is only displayed here.
        _priceText.text = "+ " + _currencyPrize.ToString("N0");
    }

    private void OnButtonClick(){
        var nativeShare = new NativeShare();
        nativeShare.SetSubject(Application.productName);
        nativeShare.SetTitle(_shareTitle);
        nativeShare.SetText(_prefedText);
        StartCoroutine(ImageShareCor(nativeShare));
        // Disabled while the delayed share is pending, so repeated clicks cannot queue several
        // shares.
        _button.interactable = false;
    }

    private IEnumerator ImageShareCor(NativeShare share){
        yield return new WaitForSecondsRealtime(.4f);
        share.Share();
        Debug.Log("Sharing");
        _button.interactable = true;
        // Raised as soon as Share returns; nothing here checks whether the user finished sharing.
        DidShare.SafeInvoke();
    }
}
