/*
 * Sets the visibility and placement of props in several scenes from the current section and from
 * which tasks are present, once GameController.manager exists. The same component serves different
 * scenes, and most fields are null-checked, so a scene assigns only the objects it has. For scene
 * 309 with task 300427, it also switches to a night look by blacking out ambient light and
 * replacing baked lightmaps. That switch waits until PlayerControl.instance exists.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModelControllerChap3 : MonoBehaviour
{
    [Header("304船舱")]
    public GameObject cakeModelObj;
    public List<GameObject> spines;
    public GameObject openBox;
    public GameObject closeBox;

    public GameObject cloth;
    public List<GameObject> floorCloth;

    public Transform activityDoor;
    public Transform activityDoorTargetPos;

    [Header("305书店")]
    public List<GameObject> bookstoreNPC;
    public GameObject clerk;

    [Header("309张东升客厅")]
    public GameObject myna;

    public GameObject floorYJ;
    public List<GameObject> dayLight;
    public GameObject nightLight;
    public GameObject curtain;
    public GameObject sunshine;

    public GameObject normalPoster;
    public GameObject nightPoster;
    public GameObject damagedPoster;

    [Header("302六峰山")]
    public GameObject normalPoster_lfs;
    public GameObject startPoster_lfs;

    private async void Start()
    {
        // Waits only for the manager to exist, without checking initDataFinish.
        await UniTask.WaitUntil(() => { return GameController.manager != null; }, Cysharp.Threading.Tasks.PlayerLoopTiming.Update, default);

        if(cakeModelObj != null)
        {
            cakeModelObj.SetActiveFast(GameController.manager.envInfo.curSection == 200016 && QA.taskMan.HasTaskId(300433));
        }

        if(spines.Count > 0)
        {
            foreach (var item in spines)
            {
                item.SetActiveFast(GameController.manager.envInfo.curSection != 200016);
            }
        }

        if(openBox != null)
        {
            // openBox and closeBox are complementary: closeBox shows in sections 200014 and
            // 200015, and openBox shows in every other section.
            openBox.SetActiveFast(GameController.manager.envInfo.curSection != 200014 && GameController.manager.envInfo.curSection != 200015);
        }

        if(closeBox != null)
        {
            closeBox.SetActiveFast(GameController.manager.envInfo.curSection == 200014 || GameController.manager.envInfo.curSection == 200015);
        }
        if (cloth != null)
        {
            cloth.SetActiveFast(!QA.taskMan.HasTaskId(300507));
        }

        if(floorCloth != null)
        {
            foreach (var item in floorCloth)
            {
                item.SetActiveFast(QA.taskMan.HasTaskId(300507));
            }
        }

        if(activityDoor != null && QA.taskMan.HasTaskId(300416))
        {
            activityDoor.localRotation = activityDoorTargetPos.localRotation;
            activityDoor.localPosition = activityDoorTargetPos.localPosition;
        }
        
        if(bookstoreNPC.Count > 0)
        {
            if(GameController.manager.envInfo.curSection == 200016)
            {
                bookstoreNPC[0].SetActiveFast(false);
                bookstoreNPC[1].SetActiveFast(false);
            }
            else if(GameController.manager.envInfo.curSection == 200018)
            {
                foreach (var item in bookstoreNPC)
                {
                    item.SetActiveFast(false);
                }
            }
        }

        if (clerk != null)
        {
            clerk.SetActiveFast(GameController.manager.envInfo.curSection != 200018);
        }

        if(myna != null)
        {
            myna.SetActiveFast(!QA.taskMan.HasTaskId(300427));
        }

        if(curtain != null)
        {
            curtain.SetActiveFast(GameController.manager.envInfo.curSection == 200018);
        }
        if (sunshine != null)
        {
            sunshine.SetActiveFast(GameController.manager.envInfo.curSection != 200018);
        }


        // Poster trace: with only 300436, normalPoster shows alone; with 300436 and 300426, only
        // nightPoster shows; with neither, only damagedPoster shows; with 300426 alone,
        // nightPoster and damagedPoster both show.
        if (nightPoster != null)
        {
            nightPoster.SetActiveFast(QA.taskMan.HasTaskId(300426));
        }
        if (normalPoster != null)
        {
            if (QA.taskMan.HasTaskId(300436) && !QA.taskMan.HasTaskId(300426))
            {
                normalPoster.SetActiveFast(true);
            }
            else
            {
                normalPoster.SetActiveFast(false);
            }
        }
        if (damagedPoster != null)
        {
            damagedPoster.SetActiveFast(!QA.taskMan.HasTaskId(300436));
        }

        if (GameController.manager.envInfo.curSceneName == "309")
        {
            if(QA.taskMan.HasTaskId(300427))
            {
                // DelayExecute is passed a condition on PlayerControl.instance, which the body
                // writes to.
                Util.DelayExecute(() =>
                {
                    PlayerControl.instance.prohibitRightMove = true;
                    RenderSettings.ambientLight = Color.black;
                    // Replacing every lightmap with an empty LightmapData removes baked lighting.
                    // Keeping the same count keeps the renderers' lightmap indices within range.
                    int num = LightmapSettings.lightmaps.Length;
                    LightmapData[] lightmapDatas = new LightmapData[num];
                    for (int i = 0; i < num; i++)
                    {
                        lightmapDatas[i] = new LightmapData();
                    }
                    LightmapSettings.lightmaps = lightmapDatas;
                    foreach (var item in dayLight)
                    {
                        item.SetActiveFast(false);
                    }
                    nightLight.SetActiveFast(true);
                    floorYJ.SetActiveFast(true);
                }, () => PlayerControl.instance != null);
            }
        }

        // The two posters here are exact opposites on task 300397.
        if(normalPoster_lfs != null)
        {
            normalPoster_lfs.SetActiveFast(QA.taskMan.HasTaskId(300397));
        }
        if (startPoster_lfs != null)
        {
            startPoster_lfs.SetActiveFast(!QA.taskMan.HasTaskId(300397));
        }
    }
}
