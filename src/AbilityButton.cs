/*
 * Keeps a button in step with the cooldown of the scene's ability of the configured type. Awake
 * binds that ability and hooks its cooldown events. Activation disables the button and turns this
 * component on so that Update redraws the cooldown fill every frame. Readiness fills the image
 * fully, re-enables the button and turns the component off again.
 */
using Assets.Scripts.Abilities;
using Assets.Scripts.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AbilityButton : MonoBehaviour
{
    public event System.Action<AbilityButton> Clicked;
    public ActiveAbilityBase Ability { get; private set; }

    [SerializeField]
    private AbilityType _type;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private Image _backgroundImage;

    [SerializeField]
    private Image _foregroundImage;

    /// <summary>
    /// Takes the scene's ability of that type, whose cooldown and sprite are read here.
    /// </summary>
    private void Bind(AbilityType type)
    {
        Ability = Array.Find(FindObjectsOfType<ActiveAbilityBase>(true), a => a.Type == type);
        Ability.Cooldown.Ready += OnReady;
        Ability.Cooldown.Activated += OnActivated;

        _backgroundImage.sprite = _foregroundImage.sprite = Ability.ButtonSprite;
    }

    private void Awake()
    {
        _button.onClick.AddListener(OnClicked);

        Bind(_type);
    }

    private void OnEnable()
    {
        // Unity calls Awake before the first OnEnable, so on that first enable Ability is already
        // set and the images start from the current cooldown state.
        if (Ability == null) return;

        _foregroundImage.fillAmount = Ability.Cooldown.Readiness;
        _button.interactable = Ability.Cooldown.IsReady;
    }

    private void OnClicked()
    {
        // Clicks made while the cooldown runs are dropped, so Clicked listeners only hear presses
        // on a ready ability.
        if (!Ability.Cooldown.IsReady) return;

        Clicked.SafeInvoke(this);
    }

    private void OnActivated()
    {
        // Turning the component on is what restarts Update; OnReady turns it off, so the fill is
        // redrawn only while the cooldown runs.
        enabled = true;
        _button.interactable = false;
    }

    private void Update()
    {
        _foregroundImage.fillAmount = Ability.Cooldown.Readiness;
    }

    private void OnReady()
    {
        _foregroundImage.fillAmount = 1;

        enabled = false;
        _button.interactable = true;
    }
}
