/*
 * Turns a sprite list into a flipbook on the sibling Image: Play resets the counters and shows the
 * first frame, then each Update turns the elapsed time into frame steps and counts a run whenever
 * the list wraps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays frames on the Image of its GameObject at fps, times times over (-1 loops until Stop).
/// </summary>
public class FrameAnimation2D : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>();
    public float fps = 12;
    public int times = 1;

    private bool isPlaying;
    private int curFrame;
    private int playedTimes;
    private float timer;

    public void Play()
    {
        curFrame = 0;
        playedTimes = 0;
        timer = 0;
        isPlaying = frames.Count > 0;
        if (isPlaying)
        {
            GetComponent<Image>().sprite = frames[0];
        }
    }

    public void Stop()
    {
        isPlaying = false;
    }

    private void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        timer += Time.deltaTime;
        // Steps once per whole 1/fps held in timer, so a slow frame skips ahead: at fps 12 a 0.2 s
        // delta advances two frames and carries about 0.033 s, while at fps 0 the period is
        // infinite and nothing advances.
        while (isPlaying && timer >= 1 / fps)
        {
            timer -= 1 / fps;
            curFrame++;
            if (curFrame >= frames.Count)
            {
                playedTimes++;
                // A finished run keeps its last frame.
                if (times != -1 && playedTimes >= times)
                {
                    isPlaying = false;
                    break;
                }
                curFrame = 0;
            }
            GetComponent<Image>().sprite = frames[curFrame];
        }
    }
}
