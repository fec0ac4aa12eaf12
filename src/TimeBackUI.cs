/*
 * Prepares a time-rewind video. Show parses "index" from its data and picks the matching clip from
 * the fixed name list, for example "0" gives "Movie/Inverted-complete". Before the clip is
 * assigned, the video's render texture is released, which clears its contents.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using InControl;

public class TimeBackUI : BaseNormalUI
{
    public VideoPlayer videoPlayer;
    List<string> videoClipNameList = new List<string> { "Inverted-complete", "Inverted-brief", "toFlashBack" };

    public override void Show(Dictionary<string, string> dict = null)
    {
        if (dict == null || dict.Keys.Count == 0)
        {
            Debug.LogError("Error Data");
            return;
        }
        base.Show(dict);
        
        // A non-numeric index throws in int.Parse, and an index outside 0 to 2 throws when the
        // clip list is indexed.
        PlayTimeBack(int.Parse(dict["index"]));
    }

    private void PlayTimeBack(int index)
    {
		gameObject.SetActiveFast(true);
		videoPlayer.gameObject.SetActiveFast(true);
		videoPlayer.targetTexture.Release();
		videoPlayer.targetTexture.MarkRestoreExpected();

		string clipName = "Movie/" + videoClipNameList[index];
        videoPlayer.clip = QA.resourceMan.GetResource<VideoClip>(clipName);
    }
}
