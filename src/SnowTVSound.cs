/*
 * Plays the looping snow sound while the object is enabled and stops that same effect path when it
 * is disabled.
 */
using UnityEngine;

/*
    2帧场景，下雪声音
*/
public class SnowTVSound : MonoBehaviour
{
    private void OnEnable()
    {
        SoundManager.instance.PlayEffect("Music/0 Prologue/The sound of snowflakes", true, 1f, 0f);
    }

    private void OnDisable()
    {
        SoundManager.instance.StopEffect("Music/0 Prologue/The sound of snowflakes");
    }
}
