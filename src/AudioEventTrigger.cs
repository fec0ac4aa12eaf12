/*
 * When the player's collider enters this trigger, one of the seven clip paths is chosen at random,
 * played once as an effect, and that same effect is then switched to 3D sound at this object's
 * local position.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioEventTrigger : MonoBehaviour
{
    private List<string> musicNameList = new List<string>
    {
        "Music/4 ChapterFinal/gdq1",
        "Music/4 ChapterFinal/gdq2",
        "Music/4 ChapterFinal/gdq3",
        "Music/4 ChapterFinal/gdq4",
        "Music/4 ChapterFinal/gdq5",
        "Music/4 ChapterFinal/gdq6",
        "Music/4 ChapterFinal/gdq7",
    };
    private int index;

    public void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            // The integer overload of Random.Range excludes its upper bound, so this yields 0 to
            // 6, matching the seven list entries.
            index = UnityEngine.Random.Range(0, 7);
            SoundManager.instance.PlayEffect(musicNameList[index], false, 1.0f, 0f, null);
            SoundManager.instance.ChangeEffectTypeTo3D(musicNameList[index], transform.localPosition, 20.0f, 45.0f);
        }
    }
}
