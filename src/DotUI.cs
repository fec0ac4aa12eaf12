/*
 * Lets the player join on-screen dots by pressing one and dragging across others. DotUI draws a
 * fixed segment between each consecutive pair and a live segment from the last dot to the pointer.
 * In Start, DotUI gives each DotItem a callback, through which the dot reports its index; DotUI
 * then records that index and the dot's local position, freezes the previous segment and spawns a
 * new one. The static selectItem marks a drag in progress and is shared by every dot. On
 * mouse-button release, Update logs the recorded sequence and then resets dots and segments.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DotItem : BasePointer
{
    public DotUI dotUI;
    public Image image;
    public int index;

    public bool selected;

    Util.IntParamFunction intCallback;

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Only the first press starts a drag. While any dot holds selectItem, further presses are
        // ignored until DotUI.Reset clears it.
        if (DotUI.selectItem != null)
        {
            return;
        }

        DotUI.selectItem = this;

        selected = true;

        image.color = Color.red;

        if (intCallback != null)
        {
            intCallback(index);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Entering counts only during a drag and only once per dot, so passing back over a dot
        // that is already joined adds nothing.
        if (selected || DotUI.selectItem == null)
        {
            return;
        }

        selected = true;

        image.color = Color.red;

        if (intCallback != null)
        {
            intCallback(index);
        }
    }

    public void SetContent(Util.IntParamFunction intCallback)
    {
        this.intCallback = intCallback;
    }

    public void Reset()
    {
        selected = false;

        image.color = Color.white;
    }
}

public class DotUI : MonoBehaviour
{
    public static DotItem selectItem;

    public Image linePrefab;

    public Transform lineParent;

    public List<DotItem> itemList;

    List<int> indexList = new List<int>();

    List<Vector3> posList = new List<Vector3>();

    Image curLineImage;

    void Start()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].index = i;

            itemList[i].SetContent((index) =>
            {
                AddData(index, itemList[index].transform.localPosition);
            });
        }
    }

    // 添加数据
    public void AddData(int index, Vector3 pos)
    {
        posList.Add(pos);

        indexList.Add(index);

        AddLine();
    }

    // 显示线段
    void AddLine()
    {
        // The segment spawned by the previous call now ends at the newest dot. Moving it to the
        // midpoint of the last two positions fixes it in place, keeping the rotation and length
        // that Update last gave it.
        if (posList.Count >= 2)
        {
            curLineImage.transform.localPosition = (posList[posList.Count - 1] + posList[posList.Count - 2]) / 2.0f;
        }

        curLineImage = Instantiate(linePrefab);

        curLineImage.gameObject.SetActiveFast(true);

        curLineImage.transform.SetParent(lineParent, false);
    }

    // 重置
    public void Reset()
    {
        selectItem = null;

        posList.Clear();

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Reset();
        }

        Util.DeleteChildren(lineParent, 0);

        curLineImage = null;
    }

    void Update()
    {
        if (selectItem != null && Input.GetMouseButtonUp(0))
        {
            CheckResult();
            Reset();
        }

        // curLineImage is non-null only after AddData has stored a position, so posList is never
        // empty here. On release, Reset runs first and nulls curLineImage, so this block is
        // skipped.
        if (curLineImage != null)
        {
            Vector3 pos1 = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
            Vector3 pos2 = posList[posList.Count - 1];

            curLineImage.transform.localPosition = (pos1 + pos2) / 2.0f;

            float deg;

            if (pos1.x > pos2.x)
            {
                // If the pointer is directly right of the dot, the angle to down is 90 and deg
                // becomes 180. The case directly left gives 180 the same way, so both are
                // horizontal.
                deg = Vector2.Angle(pos1 - pos2, Vector2.down) + 90.0f;
            }
            else
            {
                deg = Vector2.Angle(pos1 - pos2, Vector2.up) + 90.0f;
            }

            curLineImage.transform.localEulerAngles = new Vector3(0.0f, 0.0f, deg);

            curLineImage.rectTransform.sizeDelta = new Vector2(Vector3.Distance(pos1, pos2), curLineImage.rectTransform.sizeDelta.y);
        }
    }

    // 检测结果
    void CheckResult()
    {
        string result = "";

        if (indexList.Count < itemList.Count)
        {
            indexList.Clear();
            return;
        }

        // The sequence is rotated to start at dot 0. With three dots recorded as [2,0,1], index is
        // 1 and the loop builds "0 1 2 ".
        int index = indexList.IndexOf(0);

        if (index == -1)
        {
            indexList.Clear();
            return;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            result += indexList[index] + " ";
            index = (index + 1) % indexList.Count;
        }

        indexList.Clear();

        Debug.LogError(result);
    }
}
