/*
 * Runs a shoe-cleaning scene whose course depends on the first matching task id: a still view, a
 * scripted two-print sequence, a timed footprint-wiping game, or a shoe-change cutscene. In the
 * game, ShowFootprint is a coroutine state machine that places prints into the footprintMatrix
 * grid through AddFootprint and SetFootprint, then polls footprintCounter. Mouse clicks from
 * Update and console presses from the Action1 handler both go through ClickFootStep. It raycasts
 * the UI, frees the hit print's grid cell, fades the print out and then raises footprintCounter.
 * canClick, isPlayingAnim, consoleCanClick and clickTimer against guardTime gate those clicks, and
 * ShowFootprintEnd plays the closing effects once the game loop exits.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using InControl;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class Shoes : MonoBehaviour
{
    public Image shoesBgImage;
    public Sprite outShoesBgSprite;
    public Sprite indoorShoesBgSprite;
    public Image shoesImage;
    public Sprite newShoesSprite;
    public Sprite oldShoesSprite;
    public Image blackMask;
    public Image fullScreenBooldImage;
    public Image fingerprintImage;
    public Sprite[] footPrintSpriteArr;
    public Sprite[] bloodFootPrintSpriteArr;
    public Transform printGroup;
    public GameObject bloodBgObj;
    public GameObject bloodPrintObj;
    /// <summary>
    /// Stage of ShowFootprint: stages 0 and 1 each wait for two wipes, stage 2 is the timed
    /// blood-print round, and any value above 2 ends the loop.
    /// </summary>
    private int footprintState;
    /// <summary>
    /// Wipes counted in the current stage; raised in ClickFootStep's fade callback and reset to 0
    /// whenever a stage advances.
    /// </summary>
    private int footprintCounter;
    /// <summary>
    /// Starts at -1 so the first pass of ShowFootprint sees a change and runs stage 0's setup.
    /// </summary>
    private int lastFootprintState = -1;
    /// <summary>
    /// Counter value whose stage-2 wave has already been spawned, so each counter value spawns
    /// exactly one wave.
    /// </summary>
    private int lastFootprintCounter = -1;
    /// <summary>
    /// Each range is a start and end position in printGroup's local space: rows spread evenly over
    /// VRange, the first half of the columns over HRangeLeft and the rest over HRangeRight.
    /// </summary>
    public float[] HRangeLeft = new float[2];
    public float[] HRangeRight = new float[2];
    public float[] VRange = new float[2];
    /// <summary>
    /// True while a wipe fade runs; mouse clicks in stages below 3 wait for it to clear.
    /// </summary>
    private bool isPlayingAnim;
    private bool canClick;
    private bool consoleCanClick = true;
    /// <summary>
    /// Used as the wipe fade-out duration in ClickFootStep, while disappearTime is the fade-in of a
    /// newly placed print in SetFootprint.
    /// </summary>
    private float appearTime = 0.5f;
    private float disappearTime = 0.5f;
    /// <summary>
    /// Seconds ShowFootprint waits between polls; set to 0 when a stage advances or a wave spawns.
    /// </summary>
    private float footprintInterval;
    /// <summary>
    /// Minimum seconds since the last wave before a console press, or a mouse click once
    /// footprintState reaches 3, is accepted; compared with clickTimer.
    /// </summary>
    private float guardTime;
    private float clickTimer;
    /// <summary>
    /// These three lists are read at index footprintCounter - 1 in stage 2, for example counter 6
    /// gives a 0.52 s guard, 0.26 s fades and 3 new prints; the stage ends once the counter reaches
    /// their count plus one.
    /// </summary>
    private List<float> guardTimeList = new List<float>(){ 1,0.88f, 0.76f, 0.64f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f, 0.52f };
    private List<float> footAppearTimeList = new List<float> { 0.5f, 0.44f, 0.38f, 0.32f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f, 0.26f };
    private List<float> footAppearCountList = new List<float> {2,2,2,2,2,3,3,3,3,3,4,4,4,4, };
    /// <summary>
    /// Grid indexed [row][column] holding the print in each cell; null marks a free cell that
    /// AddFootprint may fill.
    /// </summary>
    private List<List<GameObject>> footprintMatrix;
    /// <summary>
    /// Print the console press targets; chosen by FindFootprint.
    /// </summary>
    GameObject selectFootprintObj;
    private KeystrokeLayer layer;
    public List<Image> zjjFootImageList;
    /// <summary>
    /// Defers registering the console handler until a base UI layer exists above this transform,
    /// then runs the branch for the first task id that is present.
    /// </summary>
    private async void OnEnable()
    {
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
            {
                if(canClick && clickTimer >= guardTime && consoleCanClick)
                {
                    // Blocks further console presses until the wipe fade completes, where the flag
                    // is set again; when nothing is wiped it is set again just below.
                    consoleCanClick = false;
                    if (selectFootprintObj != null)
                    {
                        // Adds half the screen size to the print's local position to get the
                        // screen point that ClickFootStep raycasts from.
                        ClickFootStep(selectFootprintObj.transform.localPosition + new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -10));
                    }                 
                    if (!isPlayingAnim)
                    {
                        consoleCanClick = true;
                    }
                }
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        GameController.manager.operatingTipsUI.SetShowState(false);


        if (QA.taskMan.HasTaskId(10604))
        {
            shoesBgImage.sprite = indoorShoesBgSprite;
            shoesImage.sprite = newShoesSprite;
            // The print group stays hidden, and exiting stays blocked for two seconds.
            printGroup.gameObject.SetActiveFast(false); 
            QA.interfaceUIMan.SetExitState(false);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            QA.interfaceUIMan.SetExitState(true);
        }
        else if (QA.taskMan.HasTaskId(300345))
        {
            shoesBgImage.sprite = indoorShoesBgSprite;
            shoesImage.sprite = newShoesSprite;
            
            // The UI camera blurs in, then eases back out before the tip appears and the game
            // coroutine starts.
            GameController.manager.cameraEffect.AddBlurEffect(1, RalnoVik.CameraType.UI_CAMERA);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            GameController.manager.cameraEffect.PlayBlurEffect(1, 0, 1, true, RalnoVik.CameraType.UI_CAMERA);
            QA.interfaceUIMan.SetExitState(false);
            await UniTask.Delay(TimeSpan.FromSeconds(1));

            await QA.dialogUI.AsyncShowTip("100003_common_66");

            StartCoroutine(ShowFootprint());
        }
        else if (QA.taskMan.HasTaskId(10603))
        {
            GameController.manager.sceneLoadingUI.Hide(null, 0.5f);
            shoesBgImage.sprite = indoorShoesBgSprite;
            shoesImage.sprite = newShoesSprite;
            QA.interfaceUIMan.SetExitState(false);
            // Not awaited, so OnEnable finishes while the scripted sequence runs on its own.
            ZJJFootprint();
        }
        else
        {
            shoesBgImage.sprite = outShoesBgSprite;
            shoesImage.sprite = oldShoesSprite;
            QA.interfaceUIMan.SetExitState(false);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            // The loading overlay covers the screen while the shoe sprite is swapped behind it.
            await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 1/Change of shoes");
            shoesImage.sprite = newShoesSprite;
            await GameController.manager.sceneLoadingUI.AsyncHide(0.2f, 0);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            await QA.dialogUI.AsyncShowDialog(500309);
            QA.interfaceUIMan.SetExitState(true);
            QA.interfaceUIMan.HideAllPage();
        }
    }
    /// <summary>
    /// Places a print in the cell given by row indexX and column indexY. With the default -1 or any
    /// out-of-range index, it picks a random free cell instead, and it returns false when no cell
    /// is free. For example, AddFootprint(arr, 4, 6) fills row 4, column 6 directly. It reuses the
    /// first inactive child of printGroup and creates a new one only when every child is active.
    /// </summary>
    private bool AddFootprint(Sprite[] footPrintSpriteArr, int indexX = -1, int indexY = -1)
    {
        Vector2 indexVector = new Vector2(indexX, indexY);
        if (indexVector.x < 0|| indexVector.x >= footprintMatrix.Count || indexVector.y < 0 || indexVector.y >= footprintMatrix[0].Count)
        {
            List<Vector2> haveNullIndexVectorList = new List<Vector2>();
            for(int i = 0; i < footprintMatrix.Count; i++)
            {
                for (int j = 0; j < footprintMatrix[i].Count; j++)
                {
                    if(footprintMatrix[i][j] == null)
                    {
                        haveNullIndexVectorList.Add(new Vector2(i,j));
                    }
                }
            }
            if(haveNullIndexVectorList.Count <= 0)
            {
                return false;
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so any free cell can
                // be chosen.
                indexVector = haveNullIndexVectorList[Random.Range(0, haveNullIndexVectorList.Count)];
                if (indexVector.x < 0 || indexVector.y < 0)
                {
                    return false;
                }
            }                
        }
        GameObject footprint;
        for (int i = 0; i < printGroup.childCount; i++)
        {
            footprint = printGroup.GetChild(i).gameObject;
            if (!footprint.activeInHierarchy)
            {
                SetFootprint(footprint, indexVector, footPrintSpriteArr);
                return true;
            }
        }
        // The name must contain "Footprint", because ClickFootStep only accepts raycast hits with
        // that in their name.
        footprint = new GameObject("Footprint");
        footprint.transform.SetParent(printGroup, false);
        footprint.AddComponent(typeof(Image));
        SetFootprint(footprint, indexVector, footPrintSpriteArr);
        return true;
    }
    /// <summary>
    /// Scans from the last row and column backwards and returns the first active print, or null if
    /// there is none; in console mode it also moves the fingerprint marker onto that print.
    /// </summary>
    GameObject FindFootprint()
    {
        for (int i = footprintMatrix.Count - 1; i >= 0; i--)
        {
            for (int j = footprintMatrix[i].Count - 1; j >= 0; j--)
            {
                if(footprintMatrix[i][j] != null && footprintMatrix[i][j].activeInHierarchy)
                {
                    if(GameController.manager.operatingMode == OperatingMode.Console)
                    {
                        ShowFingerprint(footprintMatrix[i][j].transform);
                    }
                    return footprintMatrix[i][j];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Shows the print fully transparent, fades it in over disappearTime with a random sprite, and
    /// maps the cell to a position. With 6 rows, row 4 gets y = VRange[0] + 4 × (VRange[1] -
    /// VRange[0]) / 5, then lowered by 100. With 8 columns, half is (8 + 1) / 2 = 4, so column 6
    /// falls on the right side at HRangeRight[0] + 2 × spacing.
    /// </summary>
    private void SetFootprint(GameObject footprint, Vector2 indexVector, Sprite[] footPrintSpriteArr)
    {
        footprint.SetActiveFast(true);
        footprint.GetComponent<Image>().color = Util.GetColorFromString("#FFFFFF", 0);
        footprint.GetComponent<Image>().DOFade(1, disappearTime);
        footprint.GetComponent<Image>().sprite = footPrintSpriteArr[Random.Range(0, footPrintSpriteArr.Length)];

        footprint.GetComponent<Image>().SetNativeSize();
        float verticalInterval = (VRange[1] - VRange[0]) / (footprintMatrix.Count - 1);
        float y = VRange[0] + indexVector.x * verticalInterval;

        float horizontalInterval, x;
        // Integer division puts the extra column of an odd count on the left: with 7 columns,
        // columns 0 to 3 go left.
        if(indexVector.y < (footprintMatrix[0].Count + 1) / 2)
        {
            horizontalInterval = (HRangeLeft[1] - HRangeLeft[0]) / ((footprintMatrix[0].Count + 1) / 2 - 1);
            x = HRangeLeft[0] + indexVector.y * horizontalInterval;
        }
        else
        {
            horizontalInterval = (HRangeRight[1] - HRangeRight[0]) / ((footprintMatrix[0].Count + 1) / 2 - 1);
            x = HRangeRight[0] + (indexVector.y - (footprintMatrix[0].Count + 1) / 2) * horizontalInterval;
        }
        footprint.transform.localPosition = new Vector3(x, y - 100, 0);
        // Recording the object in its cell is what later marks the cell occupied for AddFootprint
        // and lets ClickFootStep free it.
        footprintMatrix[(int)indexVector.x][(int)indexVector.y] = footprint;
    }
    /// <summary>
    /// Scripted sequence with clicks disabled. It builds a 6-row by 8-column empty grid and hides
    /// every existing print. Then it plays two steps, each a foot image with a sound followed by a
    /// print at a fixed cell, and finally allows exiting again.
    /// </summary>
    private async void ZJJFootprint()
    {
        for (int i = 0; i < zjjFootImageList.Count; i++)
        {
            zjjFootImageList[i].gameObject.SetActiveFast(false);
        }
        footprintMatrix = new List<List<GameObject>>();
        for (int i = 0; i <= 5; i++)
        {
            footprintMatrix.Add(new List<GameObject>());
            for (int j = 0; j <= 7; j++)
            {
                footprintMatrix[i].Add(null);
            }
        }
        printGroup.gameObject.SetActiveFast(true);
        for (int i = 0; i < printGroup.childCount; i++)
        {
            printGroup.GetChild(i).gameObject.SetActiveFast(false);
        }
        footprintInterval = 2;
        footprintCounter = 0;
        footprintState = 0;
        canClick = false;
        zjjFootImageList[1].gameObject.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/The sound of stepping on shoes");
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        zjjFootImageList[1].DOFade(0, 1).OnComplete(()=>{zjjFootImageList[1].gameObject.SetActiveFast(false);});
        AddFootprint(footPrintSpriteArr, 4, 6);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        // Alpha is zeroed first so the DOFade that follows starts from fully transparent.
        zjjFootImageList[0].color = new Color(1, 1, 1, 0);
        zjjFootImageList[0].gameObject.SetActiveFast(true);
        zjjFootImageList[0].DOFade(1, 1);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/The sound of stepping on shoes");
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        zjjFootImageList[0].DOFade(0, 1).OnComplete(() => { zjjFootImageList[0].gameObject.SetActiveFast(false); });
        AddFootprint(footPrintSpriteArr, 4, 1);
        await UniTask.Delay(TimeSpan.FromSeconds(2));
        QA.interfaceUIMan.SetExitState(true);
        QA.interfaceUIMan.HideAllPage();
    }
    /// <summary>
    /// Each stage does its one-time setup when footprintState differs from lastFootprintState, then
    /// keeps polling footprintCounter every footprintInterval seconds until enough wipes move it
    /// on.
    /// </summary>
    IEnumerator ShowFootprint()
    {
        while (true)
        {
            if (footprintState > 2)
            {
                break;
            }
            switch (footprintState)
            {
                case 0:
                    if (lastFootprintState != footprintState)
                    {
                        canClick = true;
                        lastFootprintState = footprintState;
                        footprintInterval = 0.5f;
                        // Stage 0 adds no prints; it targets prints already on the screen.
                        selectFootprintObj = FindFootprint();
                    }
                    // Two wipes advance the stage, and the zero interval lets the next stage's
                    // setup run on the next pass.
                    if (footprintCounter >= 2)
                    {
                        footprintCounter = 0;
                        footprintState++;
                        footprintInterval = 0;
                    }
                    break;
                case 1:
                    if (lastFootprintState != footprintState)
                    {
                        // Clicks stay off through the blur sequence and come back only after the
                        // two new prints are selectable.
                        canClick = false;
                        lastFootprintState = footprintState;
                        footprintInterval = 0.5f;
                        AddFootprint(footPrintSpriteArr);
                        AddFootprint(footPrintSpriteArr);
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/D1CAxie");
                        GameController.manager.cameraEffect.AddBlurEffect(0.8f, RalnoVik.CameraType.UI_CAMERA);
                        yield return new WaitForSeconds(1.5f);
                        GameController.manager.cameraEffect.PlayBlurEffect(0.8f, 0, 1.2f, true, RalnoVik.CameraType.UI_CAMERA);
                        yield return new WaitForSeconds(1.2f);
                        selectFootprintObj = FindFootprint();
                        canClick = true;
                    }
                    if (footprintCounter >= 2)
                    {
                        footprintCounter = 0;
                        footprintState++;
                        footprintInterval = 0;
                    }
                    break;
                case 2:
                    if (lastFootprintState != footprintState)
                    {
                        Debug.LogError("这里有个随机音效功能，暂时没音效，所以所以没加");
                        canClick = false;
                        GameController.manager.cameraEffect.PlaySquintEffectOnly(0.33f, 1f, 1.2f, 28, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
                        GameController.manager.cameraEffect.PlayBlurEffect(0, 1f, 1.2f, false, RalnoVik.CameraType.UI_CAMERA);
                        yield return new WaitForSeconds(1.2f);
                        // lastFootprintState is updated only after the first wait; the coroutine
                        // is suspended during that wait, so the setup still runs once.
                        lastFootprintState = footprintState;
                        footprintInterval = 0.5f;
                        AddFootprint(bloodFootPrintSpriteArr);
                        AddFootprint(bloodFootPrintSpriteArr);
                        AddFootprint(bloodFootPrintSpriteArr);
                        AddFootprint(bloodFootPrintSpriteArr);
                        AddFootprint(bloodFootPrintSpriteArr);
                        AddFootprint(bloodFootPrintSpriteArr);
                        yield return new WaitForSeconds(0.5f);
                        GameController.manager.cameraEffect.PlaySquintEffectOnly(1f, 0.33f, 1.2f, 28, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
                        GameController.manager.cameraEffect.PlayBlurEffect(1f, 0, 1.2f, true, RalnoVik.CameraType.UI_CAMERA);
                        yield return new WaitForSeconds(1.2f);
                        // This effect is started looping and is faded out and stopped in
                        // ShowFootprintEnd.
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/CAxie", true);
                        GameController.manager.cameraEffect.PlayNoise(0.21f, 0, RalnoVik.CameraType.UI_CAMERA);
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/caxiepeiyin");
                        canClick = true;
                        selectFootprintObj = FindFootprint();
                    }
                    // With 14 entries in guardTimeList, the stage ends on the 15th wipe and clicks
                    // are turned off.
                    if (footprintCounter >= guardTimeList.Count + 1)
                    {
                        canClick = false;
                        footprintCounter = 0;
                        footprintState++;
                        footprintInterval = 0;
                    }
                    else
                    {
                        // Counter 0 is skipped because the six opening prints cover it. For
                        // counter 1, the guard is 1 s, both fades are 0.5 s and 2 prints appear;
                        // clickTimer restarts so the guard counts from the new wave.
                        if (footprintCounter != lastFootprintCounter && footprintCounter != 0)
                        {
                            clickTimer = 0;
                            guardTime = guardTimeList[footprintCounter - 1];
                            appearTime = footAppearTimeList[footprintCounter - 1];
                            disappearTime = footAppearTimeList[footprintCounter - 1];
                            for (int i = 0; i < footAppearCountList[footprintCounter - 1]; i++)
                            {
                                AddFootprint(bloodFootPrintSpriteArr);
                                // Selection is refreshed only after the last print of the wave is
                                // placed, so the scan sees the whole wave.
                                if(i == footAppearCountList[footprintCounter - 1] - 1)
                                {
                                    selectFootprintObj = FindFootprint();
                                }
                            }
                            lastFootprintCounter = footprintCounter;
                            footprintInterval = 0;
                        }
                    }
                    break;
            }

            yield return new WaitForSeconds(footprintInterval);
        }
        StartCoroutine(ShowFootprintEnd());
    }
    /// <summary>
    /// Blocks console presses for the rest of the scene, swaps the print group for the blood
    /// background and print objects under squint and blur effects, and fades a full-screen image
    /// and a black mask in and out. It ends by stopping the tinnitus loop, hiding all pages and
    /// starting background music.
    /// </summary>
    IEnumerator ShowFootprintEnd()
    {
        consoleCanClick = false;
        yield return new WaitForSeconds(2);
        fingerprintImage.gameObject.SetActiveFast(false);
        GameController.manager.cameraEffect.PlaySquintEffectOnly(0.33f, 1f, 1.2f, 28, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
        GameController.manager.cameraEffect.PlayBlurEffect(0, 1f, 1.2f, false, RalnoVik.CameraType.UI_CAMERA);
        yield return new WaitForSeconds(1.2f);
        printGroup.gameObject.SetActiveFast(false);
        bloodBgObj.gameObject.SetActiveFast(true);
        bloodPrintObj.gameObject.SetActiveFast(true);
        yield return new WaitForSeconds(0.5f);
        GameController.manager.cameraEffect.PlaySquintEffectOnly(1f, 0.33f, 1.2f, 28, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
        GameController.manager.cameraEffect.PlayBlurEffect(1f, 0, 1.2f, true, RalnoVik.CameraType.UI_CAMERA);
        yield return new WaitForSeconds(3f);

        // The looped effect from stage 2 fades to silence over one second and is stopped once the
        // fade completes.
        SoundManager.instance.ChangeEffectVolume("Music/2 ChapterTwo/Section 1/CAxie", 0, 1, () => 
        { SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/CAxie"); });
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/d1casyi");
        fullScreenBooldImage.gameObject.SetActiveFast(true);
        blackMask.gameObject.SetActiveFast(true);
        fullScreenBooldImage.DOFade(1, 1.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.5f);
        blackMask.DOFade(1, 1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);
        Debug.LogError("回音配音效果淡出");
        SoundManager.instance.PlayEffect("Music/0 Prologue/tinnitus", true, 0.3f);
        fullScreenBooldImage.gameObject.SetActiveFast(false);
        bloodBgObj.gameObject.SetActiveFast(false);
        bloodPrintObj.gameObject.SetActiveFast(false);
        yield return new WaitForSeconds(0.5f);
        blackMask.DOFade(0, 1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2f);

        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/tinnitus", 0, 1.2f, () => { SoundManager.instance.StopEffect("Music/0 Prologue/tinnitus"); });

        QA.interfaceUIMan.HideAllPage();
        SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 1f);
    }
    /// <summary>
    /// Raycasts every UI element under pos and handles only the first hit whose name contains
    /// "Footprint". It frees that print's grid cell and fades the print out over appearTime. The
    /// fade callback deactivates the print, re-enables console presses and reselects in console
    /// mode, clears isPlayingAnim and counts the wipe. The wipe is counted only at that point, so
    /// ShowFootprint advances after the fade ends.
    /// </summary>
    private void ClickFootStep(Vector3 pos)
    {        
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = pos;
        List<RaycastResult> raycastResultList = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, raycastResultList);
        foreach (RaycastResult result in raycastResultList)
        {
            if (result.gameObject.name.Contains("Footprint"))
            {
                // isOk stops both loops after the first matching cell, so at most one cell is
                // cleared per click.
                bool isOk = false;
                for (int i = 0; i < footprintMatrix.Count; i++)
                {
                    if (isOk)
                    {
                        break;
                    }
                    for (int j = 0; j < footprintMatrix[i].Count; j++)
                    {
                        if (isOk)
                        {
                            break;
                        }
                        if (footprintMatrix[i][j] == result.gameObject)
                        {
                            footprintMatrix[i][j] = null;
                            isOk = true;
                        }
                    }
                }
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Shoe shine");
                isPlayingAnim = true;
                result.gameObject.GetComponent<Image>().DOFade(0, appearTime).SetEase(Ease.Linear).OnComplete(() => {
                    result.gameObject.SetActiveFast(false);
                    if (GameController.manager.operatingMode == OperatingMode.Console)
                    {
                        consoleCanClick = true;
                        selectFootprintObj = FindFootprint();
                    }                    
                    isPlayingAnim = false;
                    footprintCounter++;
                });
                break;
            }
        }
    }
    /// <summary>
    /// Puts the marker at the print's world position, which keeps it aligned even though the print
    /// sits under printGroup.
    /// </summary>
    private void ShowFingerprint(Transform trans)
    {
        fingerprintImage.gameObject.SetActiveFast(true);
        fingerprintImage.transform.position = trans.position;
    }
    /// <summary>
    /// clickTimer grows every frame and is reset only when a stage-2 wave spawns. Mouse clicks
    /// count only while canClick is set.
    /// </summary>
    private void Update()
    {
        clickTimer += Time.deltaTime;
        if (Input.GetMouseButtonDown(0) && canClick)
        {
            // The last branch is reached only once footprintState is 3 or more, after the game
            // loop has ended. There clicks also wait on guardTime, and the timer advances every
            // frame.
            if(footprintState < 3)
            {
                if (!isPlayingAnim)
                {
                    ClickFootStep(Input.mousePosition);
                }
            }
            else
            {
                if(clickTimer >= guardTime)
                {
                    ClickFootStep(Input.mousePosition);
                }
            }            
        }
    }
    /// <summary>
    /// Restores the exit state and the operating tips that OnEnable turned off.
    /// </summary>
    private void OnDisable()
    {
        QA.interfaceUIMan.SetExitState(true, layer);
        GameController.manager.operatingTipsUI.SetShowState(true);
    }
}
