/*
 * Shows a long list in a Unity ScrollRect with a small set of recycled item views.
 * InitScrollViewData sizes the content for the entry count, and FreshItemChilds places views for
 * indices starting at 0, filling each through the caller's callback. As the content moves,
 * OnScrollMove takes a view off one end of itemList, repositions it past the other end and refills
 * it, so itemList[k] always shows entry firstIndex+k. Unused views wait in a pool, and
 * SetReqDataEvent lets callers hear when vertical scrolling nears either end of the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (ScrollRect))]
[DisallowMultipleComponent]
public class SuperScrollView : MonoBehaviour
{
    private enum ScrollRect_Direction : byte
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Gap after each item along the scroll axis; all positions and the content length step by item
    /// size plus this value.
    /// </summary>
    public int space = 0;
    public GameObject itemPrefab;

    /// <summary>
    /// Set in Init from which ScrollRect axis is enabled; if both or neither are, it stays
    /// Horizontal and calItemNum stays 0, so no views are created.
    /// </summary>
    ScrollRect_Direction m_Direction = ScrollRect_Direction.Horizontal;

    float itemHeight;
    float itemWidth;
    /// <summary>
    /// Views are named this prefix plus their data index; an empty prefix becomes the prefab's name
    /// in Init.
    /// </summary>
    public string nameHead = "";

    ScrollRect mScrollRect;
    RectTransform mContentRect;

    Action<GameObject, int> itemUpdateCallBack;

    /// <summary>
    /// Pool of detached, inactive views, reused last in, first out.
    /// </summary>
    List<GameObject> gameObjectList;

    int datasNum = 0;

    int firstIndex = 0;
    int lastIndex = 0;
    public List<GameObject> itemList;
    /// <summary>
    /// calItemNum is the viewport size divided by item size, floored, plus two; needItemNum caps it
    /// at datasNum. Example: viewport 500, item height 100 gives 7, and with 4 entries only 4 views
    /// are built.
    /// </summary>
    int needItemNum = 0;
    int calItemNum = 0;
    /// <summary>
    /// False while FreshItemChilds rebuilds, so OnScrollMove ignores movement until itemList and
    /// the indices agree again.
    /// </summary>
    bool ready = false;
    bool inited = false;
    /// <summary>
    /// How near, in entries, lastIndex must be to the end, or firstIndex to the start, before
    /// reqFunc fires.
    /// </summary>
    int reqItemNum=2;
    private Util.NoneParamFunction reqFunc;
    DragEvent mReqType;

    void Awake()
    {
        // Init also runs from InitScrollViewData, and running it twice would add a second scroll
        // listener and double every recycle.
        if (!inited)
        {
            Init();
        }
    }

    void Init()
    {
        itemList = new List<GameObject>();
        gameObjectList = new List<GameObject>();
        mScrollRect = transform.GetComponent<ScrollRect>();
        mContentRect = mScrollRect.content.transform.GetComponent<RectTransform>();
        mScrollRect.onValueChanged.AddListener((Vector2 vec) => { OnScrollMove(vec); });
        // Every view is placed at multiples of this prefab size, so views of another size would
        // overlap or leave gaps.
        itemHeight = itemPrefab.GetComponent<RectTransform>().rect.height;
        itemWidth = itemPrefab.GetComponent<RectTransform>().rect.width;
        if (mScrollRect.horizontal && !mScrollRect.vertical)
        {
            calItemNum = Math.Abs((int) Math.Floor(GetComponent<RectTransform>().sizeDelta.x/itemWidth))+2;
            m_Direction = ScrollRect_Direction.Horizontal;
        }
        else if (!mScrollRect.horizontal && mScrollRect.vertical)
        {
            m_Direction = ScrollRect_Direction.Vertical;
            calItemNum = Math.Abs((int)Math.Floor(GetComponent<RectTransform>().rect.size.y / itemHeight))+2;
        }
        else
        {
            Debug.LogError("not support both scroll type");
        }

        if(nameHead==""){
            nameHead = itemPrefab.name;
        }

        inited = true;
    }

    /// <summary>
    /// Can be called again with a new count; the content is resized to count × (item size + space)
    /// and every view is rebuilt from index 0. Example: 30 entries, height 100, space 10 gives a
    /// content height of 3300.
    /// </summary>
    public void InitScrollViewData(int num, Action<GameObject, int> callBack)
    {
        
        if (!inited)
        {
            Init();
        }
        datasNum = num;
        if (m_Direction == ScrollRect_Direction.Vertical)
        {
            mContentRect.sizeDelta = new Vector2(mContentRect.sizeDelta.x, (itemHeight + space)*datasNum);
            Debug.LogError("-----------------------------");
        }
        else if (m_Direction == ScrollRect_Direction.Horizontal)
        {
            mContentRect.sizeDelta = new Vector2((itemWidth+space) * datasNum, mContentRect.sizeDelta.y);
            Debug.LogError("==============================");
        }
        Debug.LogError(itemHeight+" ----- "+datasNum+" ------- "+mContentRect.sizeDelta.y);
        itemUpdateCallBack = callBack;
        // With zero entries, existing views are only deactivated and pooled, and no view is built
        // or filled.
        if (num == 0)
        {
            for (var i = 0; i < itemList.Count; i++)
            {
                ReturnGameObjectToPool(itemList[i].gameObject);
            }
            return;
        }
        FreshItemChilds();
    }

    void FreshItemChilds()
    {
        ready = false;
        if (calItemNum > datasNum)
        {
            needItemNum = datasNum;    
        }
        else
        {
            needItemNum = calItemNum;
        }

        // Every current view goes back to the pool first, so the loop below reuses them before
        // instantiating new ones.
        for (var i = 0; i < itemList.Count; i++)
        {
            ReturnGameObjectToPool(itemList[i].gameObject);
        }
        firstIndex = 0;
        itemList.Clear();
        
        
        for (var i = 0; i < needItemNum; i++)
        {
            var t = GetGameObjectFromPool();
            if (t == null)
            {
                t = GameObject.Instantiate(itemPrefab);
            }
            t.transform.SetParent(mContentRect.transform);
            t.name = nameHead + i.ToString();
            RectTransform tRectTransform = t.GetComponent<RectTransform>();
            tRectTransform.localScale = Vector3.one;
            // A top-centre pivot and anchors measure anchoredPosition from the content's top edge;
            // with height 100 and space 10, view 3 sits at y −330.
            tRectTransform.pivot = new Vector2(0.5f, 1);
            tRectTransform.anchorMax = new Vector2(0.5f, 1); 
            tRectTransform.anchorMin = new Vector2(0.5f, 1);
            if (m_Direction == ScrollRect_Direction.Vertical)
            {
                tRectTransform.anchoredPosition = new Vector2(0, -(itemHeight + space)*i);
            }
            else if (m_Direction == ScrollRect_Direction.Horizontal)
            {
                tRectTransform.anchoredPosition = new Vector2(-(itemWidth + space) * i, 0);
            }
            t.gameObject.SetActive(true);
            lastIndex = i;
            itemList.Add(t);
            itemUpdateCallBack(t.gameObject, i);
        }
        ready = true;
    }

    void OnScrollMove(Vector2 pVec)
    {
        if (!ready)
        {
            return;
        }
        if (m_Direction == ScrollRect_Direction.Horizontal)
        {
            // When the content passes one step beyond the first shown entry and entries remain,
            // the first view moves to just after the last; horizontally only one view moves per
            // event.
            if (mContentRect.anchoredPosition.x > (firstIndex + 1)*(itemWidth + space) && lastIndex != datasNum-1)
            {
                GameObject targetObject = itemList[0];
                RectTransform targetRectTransform = targetObject.GetComponent<RectTransform>();
                itemList.RemoveAt(0);
                itemList.Add(targetObject);
                targetRectTransform.anchoredPosition = new Vector2(-((lastIndex + 1) * (itemWidth + space)), 0);
                firstIndex += 1;
                lastIndex += 1;
                targetObject.name = nameHead + lastIndex.ToString();
                itemUpdateCallBack(targetObject.gameObject, lastIndex);
            }
            if (mContentRect.anchoredPosition.x < firstIndex*(itemWidth + space) && firstIndex != 0)
            {
                GameObject targetObject = itemList[itemList.Count - 1];
                RectTransform targetRectTransform = targetObject.GetComponent<RectTransform>();
                itemList.RemoveAt(itemList.Count - 1);
                itemList.Insert(0, targetObject);
                targetRectTransform.anchoredPosition = new Vector2(-((firstIndex - 1)*(itemWidth + space)), 0);
                firstIndex -= 1;
                lastIndex -= 1;
                targetObject.name = nameHead + firstIndex.ToString();
                itemUpdateCallBack(targetObject.gameObject, firstIndex);
            }
        }
        else
        {
            if (mContentRect.anchoredPosition.y > (firstIndex + 1)*(itemHeight + space) && lastIndex != datasNum - 1)
            {
                // One vertical event can skip several rows, so the overshoot is rounded up to
                // whole steps: step 110, firstIndex 0 and y 400 give ceil(290/110) = 3 views
                // moved, stopping at the last entry.
                int num = Mathf.CeilToInt((mContentRect.anchoredPosition.y - ((firstIndex + 1)*(itemHeight + space)))/(itemHeight + space));
                for (int j = 0; j < num && lastIndex < datasNum - 1; j++)
                {
                    GameObject targetObject = itemList[0];
                    RectTransform targetRectTransform = targetObject.GetComponent<RectTransform>();
                    itemList.RemoveAt(0);
                    itemList.Add(targetObject);
                    targetRectTransform.anchoredPosition = new Vector2(0, -((lastIndex + 1) * (itemHeight + space)));
                    firstIndex += 1;
                    lastIndex += 1;
                    targetObject.name = nameHead + lastIndex.ToString();
                    itemUpdateCallBack(targetObject.gameObject, lastIndex);
                }
               
            }

            // Checked on every vertical event, whether or not views moved, so reqFunc can fire
            // repeatedly while lastIndex stays near the end.
            if (lastIndex>=datasNum-reqItemNum&&mReqType==DragEvent.Down)
            {
                reqFunc?.Invoke();
            }
            
            if (mContentRect.anchoredPosition.y < firstIndex*(itemHeight + space) && firstIndex != 0)
            {
                int num = Mathf.CeilToInt((firstIndex*(itemHeight + space) - mContentRect.anchoredPosition.y)/(itemHeight + space));
                for (int j = 0; j < num && firstIndex > 0; j++)
                {
                    GameObject targetObject = itemList[itemList.Count - 1];
                    RectTransform targetRectTransform = targetObject.GetComponent<RectTransform>();
                    itemList.RemoveAt(itemList.Count - 1);
                    itemList.Insert(0, targetObject);
                    targetRectTransform.anchoredPosition = new Vector2(0, -((firstIndex - 1)*(itemHeight + space)));
                    firstIndex -= 1;
                    lastIndex -= 1;
                    targetObject.name = nameHead + firstIndex.ToString();
                    itemUpdateCallBack(targetObject.gameObject, firstIndex);
                    // Once firstIndex is reqItemNum or less, the loop stops; with Up, reqFunc
                    // fires and the method returns, otherwise the remaining steps wait for the
                    // next event.
                    if (firstIndex<=reqItemNum)
                    {
                        if (mReqType==DragEvent.Up)
                        {
                            reqFunc?.Invoke();
                            return;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the vertical path reads these: Down fires near the end and Up near the start, and any
    /// other DragEvent value never fires reqFunc.
    /// </summary>
    public void SetReqDataEvent(DragEvent reqType,Util.NoneParamFunction callback,int reqNum){
        this.mReqType = reqType;
        this.reqFunc = callback;
        this.reqItemNum = reqNum;
}

    public void TopOnIndex(int targetIndex,bool center = false)
    {
        // Rejects targets equal to firstIndex, beyond the data, or with fewer entries after them
        // than needItemNum.
        if (firstIndex == targetIndex || targetIndex >= datasNum||(datasNum-targetIndex)<needItemNum)
        {
            Debug.LogError("不够移动"+firstIndex+" -"+targetIndex+" ="+datasNum+" ..>"+needItemNum);
            return;
        }
        float z = 0;
        if (needItemNum % 2 == 0&center)
        {
            z = (itemHeight + space)/2;
        }
        // Sets the content's local y to (targetIndex+1) × step, plus half a step when centring
        // with an even view count; for example, target 5 with step 110 gives 660.
        mContentRect.GetComponent<RectTransform>().localPosition = new Vector3(
            mContentRect.GetComponent<RectTransform>().localPosition.x, 
            (targetIndex+1) * (itemHeight + space)+z,
            mContentRect.GetComponent<RectTransform>().localPosition.z);
    }

    /// <summary>
    /// 居中显示 传入项目下标
    /// </summary>
    /// <param name="targetIndex"></param>
    public void CenterOnIndex(int targetIndex)
    {
        // Moves the target back by half the view count minus one: needItemNum 7 and index 10 give
        // TopOnIndex(8, true), with no half step because 7 is odd.
        TopOnIndex(targetIndex- needItemNum / 2 + 1,true);
    }

    void ReturnGameObjectToPool(GameObject obj)
    {
        // A view already in the pool is only deactivated, so returning it twice adds no duplicate;
        // a new entry is detached from the content first.
        if (gameObjectList.IndexOf(obj) == -1)
        {
            obj.transform.parent = null;
            obj.gameObject.SetActive(false);
            gameObjectList.Add(obj);
        }
        else
        {
            obj.gameObject.SetActive(false);
        }
    }

    GameObject GetGameObjectFromPool()
    {
        if (gameObjectList.Count > 0)
        {
            // The newest view is taken first; a null result tells FreshItemChilds to instantiate.
            GameObject tGameObject = gameObjectList[gameObjectList.Count - 1];
            gameObjectList.RemoveAt(gameObjectList.Count -1);
            return tGameObject;
        }
        return null;
    }
    
    /// <summary>
    /// Each item view is refreshed with firstIndex plus its position in the item list as its data index.
    /// </summary>
    public void ForceFresh(){
        // Views are refilled in place without moving, and the count is capped at datasNum so views
        // beyond the data count are skipped.
        var count = Math.Min(itemList.Count, datasNum);
        for (var i = 0; i < count; i++)
        {
            var child = itemList[i];
            itemUpdateCallBack(child,firstIndex+i);
        }
    }
}
