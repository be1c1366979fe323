/*
 * Static tween helpers shared by UI code. They fade the alpha of a TextAdapter, an Image or a
 * SpriteRenderer, and they bump a scale back down to one. Every helper first cancels all LeanTween
 * tweens on the target's game object. A fade and a bump on the same object therefore interrupt
 * each other.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

public class GenericAnimations : MonoBehaviour
{
    public static void FadeText(TextAdapter adapter, float to = 0f, float time = 0.4f)
    {
        // A null target is ignored; the later checks inside the update callbacks cover a target
        // destroyed mid-tween.
        if (adapter == null) return;

        LeanTween.cancel(adapter.gameObject);

        // The colour is captured once, so only alpha moves. RGB changes made during the fade are
        // overwritten with the starting RGB.
        var color = adapter.color;

        LeanTween.value(adapter.gameObject, adapter.color.a, to, time)
            .setEase(LeanTweenType.easeInOutSine)
            .setOnUpdate((float val) =>
            {
                // Unity's == null is also true for a destroyed object, so a fade whose target has
                // been destroyed stops writing to it.
                if(adapter == null)
                {
                    return;
                }
                color.a = val;
                adapter.color = color;
            });
    }

    public static void FadeUIImage(Image image, float to = 0f, float time = 0.4f)
    {
        if (image == null) return;

        LeanTween.cancel(image.gameObject);
        var color = image.color;

        LeanTween.value(image.gameObject, image.color.a, to, time)
            .setEase(LeanTweenType.easeInOutSine)
            .setOnUpdate((float val) =>
            {
                if(image == null)
                {
                    return;
                }
                color.a = val;
                image.color = color;
            });
    }

    public static void FadeSpriteRenderer(SpriteRenderer image, float to = 0f, float time = 0.4f)
    {
        if (image == null) return;

        LeanTween.cancel(image.gameObject);
        var color = image.color;

        LeanTween.value(image.gameObject, image.color.a, to, time)
            .setEase(LeanTweenType.easeInOutSine)
            .setOnUpdate((float val) =>
            {
                if(image == null)
                {
                    return;
                }
                color.a = val;
                image.color = color;
            });
    }

    public static void ScaleBump(GameObject go, float bumpSize, float duration)
    {
        LeanTween.cancel(go);
        // Snaps the object to bumpSize and eases back to a scale of one. For example, 1.2 eases to
        // 1 over the given duration. The resting scale is always one.
        go.transform.localScale = Vector3.one * bumpSize;
        LeanTween.scale(go, Vector3.one, duration)
            .setEase(LeanTweenType.easeOutBack);
    }
}
