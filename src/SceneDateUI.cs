/*
 * Builds, for each of five scenes, the list of time-of-day texts reached so far and stores the
 * newest one for the active scene in envInfo.curSceneTime. Progress is read in two ways. A section
 * past a threshold unlocks a whole group of entries; otherwise each entry needs its own task id,
 * checked through QA.taskMan.HasTaskId. In chapter 100004 the time is then typed into dateText
 * together with the room title, a sound plays, and the object stays visible for five seconds.
 * Disabling the object clears the stored time and the text.
 */
using PelmeVio.Container;
using PelmeVio.DataClass;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneDateUI : MonoBehaviour
{
    public Text dateText;
    Tweener textTween;
    private List<string>[] timeList;
    private int curIndex;
    
    /// <summary>
    /// A scene name's position in this list is its index into timeList, so index 0 belongs to "304"
    /// and index 3 to "302".
    /// </summary>
    private List<string> sceneIndex = new List<string>
    {
        "304",
        "309",
        "305",
        "302",
        "306",
    };

    public void Show()
    {
        timeList = new List<string>[5];
        timeList[0] = new List<string>();
        timeList[1] = new List<string>();
        timeList[2] = new List<string>();
        timeList[3] = new List<string>();
        timeList[4] = new List<string>();
        // Scene "302" only ever receives this one entry, so its stored time is always this text.
        timeList[3].Add(I18NManager.instance.GetText("100004_other_2"));
        // The four blocks run in order and each one appends, so the last entry of a list is the
        // latest time unlocked. For example, in scene "304" with curSection 200016, the first
        // block adds 100004_other_3. The later blocks add 100004_other_4 or 100004_other_5 only if
        // tasks 300433 or 300436 are present. With neither task, the stored time is the other_3
        // text.
        if (GameController.manager.envInfo.curSection > 200014)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_3"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300399))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_3"));
            }
        }
        if (GameController.manager.envInfo.curSection > 200015)
        {

            timeList[2].Add(I18NManager.instance.GetText("100004_other_3"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_4"));
            timeList[4].Add(I18NManager.instance.GetText("100004_other_8"));

        }
        else
        {
            if (QA.taskMan.HasTaskId(300439))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_3"));
            }
            if (QA.taskMan.HasTaskId(300440))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_4"));
            }
            if (QA.taskMan.HasTaskId(300404))
            {
                timeList[4].Add(I18NManager.instance.GetText("100004_other_8"));
            }
        }
        if (GameController.manager.envInfo.curSection > 200016)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_4"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_6"));
            timeList[1].Add(I18NManager.instance.GetText("100004_other_5"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300433))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_4"));
            }
            if (QA.taskMan.HasTaskId(300434))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_6"));
            }
            if (QA.taskMan.HasTaskId(300435))
            {
                timeList[1].Add(I18NManager.instance.GetText("100004_other_5"));
            }

        }
        if (GameController.manager.envInfo.curSection > 200017)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_5"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_7"));
            timeList[1].Add(I18NManager.instance.GetText("100004_other_9"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300436))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_5"));
            }
            if (QA.taskMan.HasTaskId(300437))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_7"));
            }
            if (QA.taskMan.HasTaskId(300438))
            {
                timeList[1].Add(I18NManager.instance.GetText("100004_other_9"));
            }

        }
        UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene();
        // If the active scene is not in sceneIndex, curIndex keeps its previous value, which is 0
        // on a new component.
        for (int i = 0; i < sceneIndex.Count; i++)
        {
            if (sceneIndex[i] == scene.name)
            {
                curIndex = i;
            }
        }
        // An empty list gives index -1, so curSceneTime becomes the empty string.
        int index= timeList[curIndex].Count - 1;
        GameController.manager.envInfo.curSceneTime = index >= 0 ? timeList[curIndex][index] : "";

        // curSceneTime is set before this check, so it is updated in every chapter even though
        // only chapter 100004 displays it.
        if (GameController.manager.envInfo.curChapter != 100004)
        {
            return;
        }
        if (GameController.manager.envInfo.curSceneTime != "" && scene.name != "301")
        {
            RoomContainer container = BinaryDataManager.Instance.GetTable<RoomContainer>();
            // Room data is looked up by scene name, and its title is an I18N key that the next
            // line translates.
            Room roomData = container.dataDic[scene.name];
            string roomName = I18NManager.instance.GetText(roomData.title);
            string finalStr = GameController.manager.envInfo.curSceneTime + "  「 " + roomName + " 」";
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Dzisy");
            // Types finalStr into dateText over two seconds; the tween handle is kept so that
            // OnDisable can kill it.
            textTween = dateText.DOText(finalStr, 2);
            gameObject.SetActiveFast(true);
            // Passes a five-second delay and a callback that deactivates this object, so the label
            // shows for five seconds after appearing.
            Util.DelayExecuteWithSecond(5f, () =>
            {
                gameObject.SetActiveFast(false);
            });
        }
    }
    private void OnDisable()
    {
        // Resets the stored time, the label and the typing tween so that the next Show starts from
        // an empty label.
        GameController.manager.envInfo.curSceneTime = "";
        dateText.text = "";
        textTween.Kill(false);
    }
}
