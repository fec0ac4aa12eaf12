/*
 * Lazily created singleton that passes frame-finished notifications (frame name, current frame,
 * highest frame number) on to whatever handlers subscribe to frameFinished.
 */
using static Util;
using UnityEngine;

public class FrameAnimationEvent
{
    public event System.Action<string, int, int> frameFinished;

    public void FrameFinished(string frameName, int curFrame, int maxFrameNumber)
    {
        // With no subscribers the call does nothing.
        if (frameFinished != null)
            frameFinished(frameName, curFrame, maxFrameNumber);
    }

    static FrameAnimationEvent instance;
    /// <summary>
    /// The single shared instance is created on first access.
    /// </summary>
    public static FrameAnimationEvent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FrameAnimationEvent();
            }
            return instance;
        }
    }
}
