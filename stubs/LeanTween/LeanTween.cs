// Stand-in for the LeanTween tween library: a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these eight ease types exist in this stub; LeanTween's enum has many more, such as the
/// quad, quart, bounce and elastic eases.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInCubic,
    easeInOutCubic,
    easeInCirc,
    easeOutCirc,
    easeInOutSine,
    easeOutBack,
    easeOutExpo
}

public static class LeanTween
{
    private static readonly List<LTDescr> Tweens = new List<LTDescr>();
    private static LeanTweenRunner _runner;

    /// <summary>
    /// Only the one-argument form exists here; LeanTween also has cancel(GameObject, bool) that can
    /// run completion callbacks.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        for (int i = Tweens.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(Tweens[i].GameObject, gameObject))
            {
                Tweens[i].Done = true;
                Tweens.RemoveAt(i);
            }
        }
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Value, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Move, gameObject.transform.position, to, time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, gameObject.transform.localPosition, to, time));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveY, new Vector3(gameObject.transform.position.y, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(gameObject.transform.localPosition.y, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalZ, new Vector3(gameObject.transform.localPosition.z, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, gameObject.transform.localScale, to, time));
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.RotateZ, new Vector3(gameObject.transform.localEulerAngles.z, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (_runner == null)
        {
            var runnerObject = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(runnerObject);
            _runner = runnerObject.AddComponent<LeanTweenRunner>();
        }
        Tweens.Add(tween);
        return tween;
    }

    internal static void Remove(LTDescr tween)
    {
        tween.Done = true;
        Tweens.Remove(tween);
    }

    internal static void UpdateAll()
    {
        foreach (LTDescr tween in Tweens.ToArray())
        {
            if (!tween.Done)
            {
                tween.Step();
            }
        }
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.UpdateAll();
    }
}

/// <summary>
/// This stub's LTDescr offers only the setters below; the library's has many more, such as
/// setDelay, setLoopClamp and setRepeat.
/// </summary>
public class LTDescr
{
    internal enum Kind { Value, Move, MoveLocal, MoveY, MoveLocalY, MoveLocalZ, Scale, RotateZ }

    internal readonly GameObject GameObject;
    internal bool Done;

    private readonly Kind _kind;
    private readonly Vector3 _from;
    private readonly Vector3 _to;
    private readonly float _time;
    private float _passed;
    private float _direction = 1f;
    private bool _pingPong;
    private bool _ignoreTimeScale;
    private LeanTweenType _ease = LeanTweenType.linear;
    private Action<float> _onUpdate;
    private Action _onComplete;

    internal LTDescr(GameObject gameObject, Kind kind, Vector3 from, Vector3 to, float time)
    {
        GameObject = gameObject;
        _kind = kind;
        _from = from;
        _to = to;
        _time = time;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate) { _onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { _ease = ease; return this; }
    public LTDescr setEaseInCirc() { return setEase(LeanTweenType.easeInCirc); }
    public LTDescr setEaseOutCirc() { return setEase(LeanTweenType.easeOutCirc); }
    public LTDescr setEaseInCubic() { return setEase(LeanTweenType.easeInCubic); }
    public LTDescr setEaseInOutCubic() { return setEase(LeanTweenType.easeInOutCubic); }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setLoopOnce() { _pingPong = false; return this; }
    // Without a count, ping-pong goes on until the tween is cancelled or its object destroyed.
    public LTDescr setLoopPingPong() { _pingPong = true; return this; }
    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale) { _ignoreTimeScale = ignoreTimeScale; return this; }

    internal void Step()
    {
        if (GameObject == null)
        {
            LeanTween.Remove(this);
            return;
        }

        _passed += (_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * _direction;
        bool reachedEnd = false;
        if (_direction > 0f && _passed >= _time)
        {
            _passed = _time;
            reachedEnd = true;
        }
        else if (_direction < 0f && _passed <= 0f)
        {
            _passed = 0f;
            reachedEnd = true;
        }

        float ratio = _time > 0f ? _passed / _time : (_direction > 0f ? 1f : 0f);
        Apply(Ease(_ease, ratio));
        if (!reachedEnd || Done)
        {
            return;
        }

        if (_pingPong)
        {
            _direction = -_direction;
            return;
        }

        LeanTween.Remove(this);
        _onComplete?.Invoke();
    }

    private void Apply(float eased)
    {
        Vector3 value = _from + (_to - _from) * eased;
        Transform transform = GameObject.transform;
        switch (_kind)
        {
            case Kind.Move:
                transform.position = value;
                break;
            case Kind.MoveLocal:
                transform.localPosition = value;
                break;
            case Kind.MoveY:
                Vector3 position = transform.position;
                position.y = value.x;
                transform.position = position;
                break;
            case Kind.MoveLocalY:
                Vector3 localY = transform.localPosition;
                localY.y = value.x;
                transform.localPosition = localY;
                break;
            case Kind.MoveLocalZ:
                Vector3 localZ = transform.localPosition;
                localZ.z = value.x;
                transform.localPosition = localZ;
                break;
            case Kind.Scale:
                transform.localScale = value;
                break;
            case Kind.RotateZ:
                Vector3 euler = transform.localEulerAngles;
                euler.z = value.x;
                transform.localEulerAngles = euler;
                break;
        }
        _onUpdate?.Invoke(_kind == Kind.Value ? value.x : eased);
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInCubic:
                return t * t * t;
            case LeanTweenType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case LeanTweenType.easeInCirc:
                return 1f - MathF.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc:
                return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeInOutSine:
                return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            case LeanTweenType.easeOutBack:
                const float s = 1.70158f;
                return 1f + (s + 1f) * MathF.Pow(t - 1f, 3f) + s * (t - 1f) * (t - 1f);
            case LeanTweenType.easeOutExpo:
                return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            default:
                return t;
        }
    }
}
