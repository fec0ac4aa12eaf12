/*
 * Runs a photo-ordering puzzle. Each ChorusPhotoItem holds an index into roleSpriteList, and
 * RefreshPhoto redraws every item from its index. When an item publishes ChorusPhotoItemMessage,
 * the handler swaps that item's index with the static selectedItem and redraws; the item then
 * calls back into CheckOrder. A matching order reveals the blood image with tweens and locks all
 * items, and a restore path rebuilds that end state when the saved task is present. Update shows
 * the tip and selection UI according to task ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChorusPhoto : MonoBehaviour
{
    #region Field

    public List<ChorusPhotoItem> chorusPhotoItemList = new List<ChorusPhotoItem>();
    public List<Sprite> roleSpriteList = new List<Sprite>();

    public ChorusBlood chorusBlood;

    public Material mat;
    public GameObject crackGo;
    public GameObject tipUIObj;
    public GameObject handleSelectGroup;
    private Image bloodImage;
    /// <summary>
    /// Target order, read as the items' indices concatenated in list order. corSaveOrder holds the
    /// same indices separated by semicolons for the restore path.
    /// </summary>
    private readonly string corOrder = "20143";
    private readonly string corSaveOrder = "2;0;1;4;3";
    /// <summary>
    /// Selection shared by all items. ChorusPhotoItem sets and clears it, and the swap handler here
    /// reads it.
    /// </summary>
    public static ChorusPhotoItem selectedItem;
    private TinyMessenger.TinyMessageSubscriptionToken token;

    #endregion

    #region Callback

    private void Start()
    {
        bloodImage = chorusBlood.gameObject.GetComponent<Image>();
        // Gives this image its own copy of the material, so the _Edge changes below do not alter
        // the shared asset.
        bloodImage.material = new Material(mat);

        if (QA.taskMan.HasTaskId(300356))
        {
            // The restore path needs corSaveOrder to have at least as many entries as there are
            // items, or indexing intIndexList fails.
            List<string> stringIndexList = corSaveOrder.Split(';').ToList();
            List<int> intIndexList = new List<int>();
            for (int i = 0; i < stringIndexList.Count; i++)
            {
                intIndexList.Add(int.Parse(stringIndexList[i]));
            }
            for (int i = 0; i < chorusPhotoItemList.Count; i++)
            {
                chorusPhotoItemList[i].index = intIndexList[i];
            }

            crackGo.SetActiveFast(true);
            chorusBlood.gameObject.SetActiveFast(true);
            bloodImage.material.SetFloat("_Edge", 1.2f);
            for (int i = 0; i < chorusPhotoItemList.Count; i++)
            {
                chorusPhotoItemList[i].isRightSort = true;
            }
        }



        // Every item's index must already be a valid roleSpriteList index here; the item default
        // of -1 would fail.
        RefreshPhoto();
        for (int i = 0; i < chorusPhotoItemList.Count; i++)
        {
            // Each item calls CheckOrder only after its swap fade-in completes, so the check sees
            // the swapped indices.
            chorusPhotoItemList[i].SetContent(() =>
            {
                CheckOrder();
            });
        }

        token = QA.msgHub.Subscribe<ChorusPhotoItemMessage>((m) =>
        {
            // Example: with indices 0,1,2,3,4, selecting item 0 and then clicking item 2 gives
            // 2,1,0,3,4. selectedItem is non-null here because items publish only while one is
            // selected.
            int tempIndex = m.chorusPhotoItem.index;
            m.chorusPhotoItem.index = selectedItem.index;
            selectedItem.index = tempIndex;
            RefreshPhoto();
        });
    }

    #endregion

    #region Function

    private void CheckOrder()
    {
        // Builds the order one character per index, so the comparison holds only while every index
        // is a single digit.
        string currentOrder = "";
        for (int i = 0; i < chorusPhotoItemList.Count; i++)
        {
            currentOrder += chorusPhotoItemList[i].index.ToString();
        }

        if (currentOrder == corOrder)
        {
            QA.taskMan.AddTaskId(300563);
            // Starts the blood at zero scale and grows it to full size over 1.68 s, alongside an
            // _Edge tween of the same length. Exit stays disabled until the scale tween finishes.
            chorusBlood.gameObject.transform.localScale = Vector3.zero;
            chorusBlood.gameObject.SetActiveFast(true);
            QA.interfaceUIMan.SetExitState(false);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Horror music");

            bloodImage.material.DOFloat(1.2f, "_Edge", 1.68f).SetEase(Ease.Linear);
            DOTween.To(() => chorusBlood.gameObject.transform.localScale, x => chorusBlood.gameObject.transform.localScale = x, new Vector3(1, 1, 1), 1.68f).SetEase(Ease.Linear).OnComplete(() =>
            {
                QA.taskMan.AddTaskId(300564);
                QA.interfaceUIMan.SetExitState(true);
            });

            // Locks every item, so further presses on them are ignored.
            for (int i = 0; i < chorusPhotoItemList.Count; i++)
            {
                chorusPhotoItemList[i].isRightSort = true;
            }

        }
    }

    private void Update()
    {
        // The tip shows before task 300540, which ZJJPhotoInteraction records, and again after
        // 300564. The selection group shows only between 300540 and the solve task 300563.
        tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300540) || QA.taskMan.HasTaskId(300564));
        handleSelectGroup.SetActiveFast(!QA.taskMan.HasTaskId(300563) && QA.taskMan.HasTaskId(300540));
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }

    private void RefreshPhoto()
    {
        for (int i = 0; i < chorusPhotoItemList.Count; i++)
        {
            chorusPhotoItemList[i].roleIamge.sprite = roleSpriteList[chorusPhotoItemList[i].index];
            chorusPhotoItemList[i].roleIamge.SetNativeSize();
        }
    }

    #endregion
}
