// Stand-in for the NGUI plug-in's tweens (UITweener, TweenPosition, TweenRotation, TweenVolume)
// and EventDelegate: only the members the game calls, written from its callers.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute() { Host.Call(target, methodName, null); }
}

/// <summary>
/// Runs from 0 to 1 (forward) or back to 0 (reverse) over duration seconds, then runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    int direction;

    public void PlayForward() { direction = 1; }
    public void PlayReverse() { direction = -1; }

    void Update()
    {
        if (direction == 0) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        OnUpdate(factor);
        if (factor == 0 || factor == 1)
        {
            direction = 0;
            // A copy, so that a handler may change the list.
            foreach (EventDelegate d in new List<EventDelegate>(onFinished)) d.Execute();
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

public class TweenVolume : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float factor) { GetComponent<AudioSource>().volume = Mathf.Lerp(from, to, factor); }
}
