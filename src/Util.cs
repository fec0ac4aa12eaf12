/*
 * Shared static helpers for the game: delayed and polled callbacks, color parsing, time
 * formatting, list rendering, Spine fades, article click handling and screen-space math. The
 * scheduling helpers start coroutines on GameController.manager, or on a MonoBehaviour the caller
 * passes in, so a pending callback dies with the object that owns it. The two color parsers keep
 * static caches keyed by the exact input string. The fade helpers change the renderer's shared
 * materials and then set their colors back. Nothing locks the static caches, and they sit beside
 * Unity APIs that must run on the main thread.
 */
using Steamworks;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;
using InControl;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.AI;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Globalization;

public static class Util
{
    /// <summary>
    /// Static and mutable, seeded with one entry when the type initializes; any caller can add keys
    /// or change counts, and the change is seen program-wide.
    /// </summary>
    public static Dictionary<string, int> objectInitCountDict = new Dictionary<string, int>
    {
        {"MoveImage", 1}
    };

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the callback still fires while the game is
    /// paused with timeScale 0. The coroutine belongs to GameController.manager, so it is dropped
    /// if that object is disabled or destroyed first.
    /// </summary>
    public static void DelayExecuteWithSecondsRealtime(float sec, NoneParamFunction func)
    {
        GameController.manager.StartCoroutine(DelayExecutingWithSecondsRealtime(sec, func));
    }

    /// <summary>
    /// Same realtime wait, but the coroutine belongs to mono, so deactivating or destroying mono's
    /// GameObject before sec elapses cancels the call.
    /// </summary>
    public static void DelayExecuteWithSecondsRealtimeByMono(MonoBehaviour mono, float sec, NoneParamFunction func)
    {
        mono.StartCoroutine(DelayExecutingWithSecondsRealtime(sec, func));
    }

    //随时间延迟执行方法
    private static System.Collections.IEnumerator DelayExecutingWithSecondsRealtime(float sec, NoneParamFunction func)
    {
        yield return new WaitForSecondsRealtime(sec);
        // A null func just waits out the delay and does nothing.
        func?.Invoke();
    }

    //随帧延迟执行方法
    public static void DelayExecuteWithFrame(int frame, NoneParamFunction func)
    {
        // Counts frames by waiting for the end of each one, so frame = 2 fires after the second
        // frame renders. With frame 0 or less the loop is skipped, and func runs at once inside
        // the StartCoroutine call, before this method returns.
        GameController.manager.StartCoroutine(DelayExecutingWithFrame(frame, func));
    }

    public static void DelayExecuteWithFrameByMono(MonoBehaviour mono, int frame, NoneParamFunction func)
    {
        mono.StartCoroutine(DelayExecutingWithFrame(frame, func));
    }

    /// <summary>
    /// Shared by both frame-delay entry points; the caller's choice of host MonoBehaviour decides
    /// only the coroutine's lifetime.
    /// </summary>
    private static System.Collections.IEnumerator DelayExecutingWithFrame(int frame, NoneParamFunction func)
    {
        for (int i = 0; i < frame; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        func?.Invoke();
    }

    //随时间延迟执行方法
    public static Coroutine DelayExecuteWithSecond(this float sec, NoneParamFunction func)
    {
        // Extension on float, so it reads as 0.4f.DelayExecuteWithSecond(...). It uses scaled
        // time, so with timeScale 0 it waits until time resumes. The returned Coroutine can be
        // passed to GameController.manager.StopCoroutine to cancel it.
        return GameController.manager.StartCoroutine(DelayExecutingWithSecond(sec, func));
    }

    public static void DelayExecuteWithSecondByMono(MonoBehaviour mono, float sec, NoneParamFunction func)
    {
        // Scaled-time wait hosted on mono; it returns nothing, so the call can only be cancelled
        // by stopping mono's coroutines.
        mono.StartCoroutine(DelayExecutingWithSecond(sec, func));
    }

    private static System.Collections.IEnumerator DelayExecutingWithSecond(float sec, NoneParamFunction func)
    {
        yield return new WaitForSeconds(sec);
        func?.Invoke();
    }

    //随满足条件执行方法
    public static Coroutine DelayExecute(NoneParamFunction callback,Func<bool> conditionCallback)
    {
        // The condition is polled by WaitUntil on the manager's coroutine until it returns true.
        // callback must not be null, because it is invoked directly.
        return GameController.manager.StartCoroutine(DelayExecuting(callback,conditionCallback));
    }

    /// <summary>
    /// Extension form of DelayExecute whose polling lives on mono, so disabling mono stops both the
    /// polling and the pending call.
    /// </summary>
    public static Coroutine DelayExecuteByMono(this MonoBehaviour mono,NoneParamFunction func, Func<bool> pre)
    {
        return mono.StartCoroutine(DelayExecuting(func, pre));
    }

    private static System.Collections.IEnumerator DelayExecuting(NoneParamFunction f, Func<bool> pre)
    {
        yield return new WaitUntil(pre);
        f.Invoke();
    }

    /// <summary>
    /// 删除所有子物体（在Editor内运行）
    /// </summary>
    public static void DeleteChildrenInEditor(Transform t, int startIndex = 0)
    {
        // Children are gathered into a list first. Detaching one shifts the indices and childCount
        // of the rest, so deleting while indexing would skip children. The first startIndex
        // children are kept.
        List<Transform> list = new List<Transform>();
        for (int i = startIndex; i < t.childCount; i++)
        {
            list.Add(t.GetChild(i));
        }
        foreach (Transform child in list)
        {
            child.SetParent(null);
            GameObject.DestroyImmediate(child.gameObject);
        }
    }

    /// <summary>
    /// 线性插值到目标值
    /// </summary>
    /// <param name="current">当前值</param>
    /// <param name="target">目标值</param>
    /// <param name="change">每一帧改变值</param>
    /// <returns></returns>
    public static float LerpToTarget(float current, float target, float change)
    {
        // Steps by a fixed amount rather than a fraction, and never overshoots. With current 0.9,
        // target 1 and change 0.25, the sum 1.15 is clamped to 1. When current equals target it
        // comes back unchanged.
        if (current > target)
        {
            current -= change;
            if (current < target)
            {
                current = target;
            }
        }
        else if (current < target)
        {
            current += change;
            if (current > target)
            {
                current = target;
            }
        }
        return current;
    }

    /// <summary>
    /// Keyed by the exact input text, so "#FFFFFF" and "#ffffff" get separate entries. Entries are
    /// never removed.
    /// </summary>
    private static Dictionary<string, Color> colorDict = new Dictionary<string, Color>();
    public static Color GetColorFromString(string s)
    {
        if (colorDict.ContainsKey(s))
        {
            return colorDict[s];
        }
        // Character 0 is skipped as a prefix and digits are read in pairs. "#FF8000" gives r 255,
        // g 128, b 0, that is (1, 0.502, 0). Input shorter than 7 characters throws from Substring
        // before anything is cached.
        int r = int.Parse(s.Substring(1, 2), NumberStyles.HexNumber);
        int g = int.Parse(s.Substring(3, 2), NumberStyles.HexNumber);
        int b = int.Parse(s.Substring(5, 2), NumberStyles.HexNumber);
        // A missing or unparsable 8th–9th character pair throws inside the try and falls back to
        // alpha 1. "#FF800080" gets alpha 128/255 ≈ 0.502.
        try
        {
            int a = int.Parse(s.Substring(7, 2), NumberStyles.HexNumber);
            colorDict[s] = new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, (float)a / 255f);
            return colorDict[s];
        }
        catch
        {
            colorDict[s] = new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, 1);
            return colorDict[s];
        }
    }

    /// <summary>
    /// Outer key is the alpha times 100 with the fraction dropped, so 0.75 becomes 75. Alphas that
    /// truncate to the same hundredth, such as 0.501 and 0.509, share one bucket, and a cached
    /// color keeps the alpha of the first call in that bucket.
    /// </summary>
    private static Dictionary<int, Dictionary<string, Color>> alphaColorDict = new Dictionary<int, Dictionary<string, Color>>();
    public static Color GetColorFromString(string s, float a)
    {
        int aInt = (int)(a * 100);
        if (alphaColorDict.ContainsKey(aInt))
        {
            if (alphaColorDict[aInt].ContainsKey(s))
            {
                return alphaColorDict[aInt][s];
            }
        }
        else
        {
            alphaColorDict[aInt] = new Dictionary<string, Color>();
        }
        // Only the RGB pairs are read; any alpha digits in s are ignored in favour of the a
        // argument.
        int r = int.Parse(s.Substring(1, 2), NumberStyles.HexNumber);
        int g = int.Parse(s.Substring(3, 2), NumberStyles.HexNumber);
        int b = int.Parse(s.Substring(5, 2), NumberStyles.HexNumber);
        Color res = new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, a);
        alphaColorDict[aInt][s] = res;
        return res;
    }

    /// <summary>
    /// 删除所有子物体
    /// </summary>
    public static void DeleteChildren(this Transform t, int startIndex = 0)
    {
        // Destroy is deferred to the end of the frame. SetParent(null) detaches each child at
        // once, so the parent's childCount drops right away, and only children from startIndex on
        // are removed.
        List<Transform> list = new List<Transform>();
        for (int i = startIndex; i < t.childCount; i++)
        {
            list.Add(t.GetChild(i));
        }
        foreach (Transform child in list)
        {
            child.SetParent(null);
            GameObject.Destroy(child.gameObject);
        }
    }

    public static string TimeStampToTimeStr(long ts, string format)
    {
        // ts is in seconds and is multiplied by 1000 for AddMilliseconds. ts = 90 with format
        // "HH:mm:ss" adds 90000 ms to the local-time epoch, giving the epoch's local clock time
        // plus 1 minute 30.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区  
        return startTime.AddMilliseconds(ts * 1000).ToString(format);
    }

    /// <summary>
    /// 将秒格式化为字符串
    /// </summary>
    /// <param name="sec">秒</param>
    /// <param name="format">输出目标格式,小写,占位符之间使用冒号隔开,如"s","m:s","h:m:s:c"</param>
    public static string SecondToStirngWithFormat(double sec, string format)
    {
        // Lowercased before the whitelist check, so "M:S" is accepted as "m:s".
        format = format.ToLower();
        List<string> formatList = new List<string>();
        formatList.Add("h:m:s:c");
        formatList.Add("m:s:c");
        formatList.Add("h:m:s");
        formatList.Add("m:s");
        formatList.Add("h:m:s.c");
        formatList.Add("s");
        // An unlisted format returns this fixed message instead of throwing, so callers may
        // display it as the time text.
        if (!formatList.Contains(format))
        {
            return "Time with Error Format, Add To Config First";
        }
        if (sec < 0)
        {
            sec = 0;
        }
        // TimeSpan ticks are 100 ns each, so one second is 10,000,000 ticks; negative input was
        // already clamped to zero above.
        TimeSpan ts = new TimeSpan((long)(sec * 10000000));
        int millisecondInt = (int)(1000 * sec);
        int secInt = (int)sec;
        // Hundredths come from the milliseconds past the whole second, truncated, not rounded. For
        // sec = 75.5: 75500 − 75000 = 500, and 500 / 10 = 50, printed "50".
        int deltaMilliseconds = millisecondInt - secInt * 1000;
        string str = "";
        switch (format)
        {
            case "h:m:s.c":
                // Differs from "h:m:s:c" only in the separator before the hundredths. ts.Days is
                // not read, so 90000 s (25 h) shows hours as "01".
                str = string.Concat(ts.Hours.ToString("00"), ":", ts.Minutes.ToString("00"), ":", ts.Seconds.ToString("00"), ".", (deltaMilliseconds / 10).ToString("00"));
                break;
            case "h:m:s:c":
                str = string.Concat(ts.Hours.ToString("00"), ":", ts.Minutes.ToString("00"), ":", ts.Seconds.ToString("00"), ":", (deltaMilliseconds / 10).ToString("00"));
                break;
            case "m:s:c":
                // Hours are folded into minutes. 3725.5 s has Hours 1, Minutes 2 and Seconds 5,
                // which prints "62:05.50". The separator before the hundredths is "." despite the
                // format key.
                str = string.Concat((ts.Hours * 60 + ts.Minutes).ToString("00"), ":", ts.Seconds.ToString("00"), ".", (deltaMilliseconds / 10).ToString("00"));
                break;
            case "h:m:s":
                str = string.Concat(ts.Hours.ToString("00"), ":", ts.Minutes.ToString("00"), ":", ts.Seconds.ToString("00"));
                break;
            case "m:s":
                str = string.Concat((ts.Hours * 60 + ts.Minutes).ToString("00"), ":", ts.Seconds.ToString("00"));
                break;
            case "s":
                // Only the seconds component, 0–59, is printed, so 75 s shows "15".
                str = ts.Seconds.ToString("00");
                break;
            default:
                break;
        }
        return str;
    }

    /// <summary>
    /// 设置UI显示状态 （通过控制正交度）
    /// </summary>
    public static void SetCanvasGroupState(this CanvasGroup cg, bool show)
    {
        // All three flags change together, so hidden UI stays in the hierarchy but neither shows,
        // takes focus nor catches clicks or raycasts.
        if (show == true)
        {
            cg.alpha = 1;
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }
        else
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// 统一渲染列表 注意泛型必须是继承MonoBehaviour的
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="data">数据</param>
    /// <param name="prefab">子物体预制体</param>
    /// <param name="f">渲染每个ItemRender的方法</param>
    /// <typeparam name="T">数据类型</typeparam>
    /// <typeparam name="P">prefab类型</typeparam>
    public static void RenderItemList<T, P>(Transform parent, List<T> data, P prefab, RenderItemListCallback<P, T> f) where P : MonoBehaviour
    {
        // Existing child i is reused for data[i] and must carry a P component. Missing children
        // are created from prefab, and surplus children are hidden and then destroyed. With 5
        // children and 3 items, children 0–2 are re-rendered and 3–4 are removed. With 2 children
        // and 4 items, 2 are reused and 2 are instantiated.
        int childCount = parent.childCount;
        int length = data.Count;
        for (int i = 0; i < length; i++)
        {
            if (i < childCount)
            {
                P item = parent.GetChild(i).GetComponent<P>();
                item.gameObject.SetActiveFast(true);
                f(item, data[i], i);
            }
            else
            {
                P item = GameObject.Instantiate(prefab);
                // worldPositionStays false keeps the prefab's local position, scale and
                // RectTransform layout under the new parent. Appending places the new instance at
                // index i, so the next call reuses it at that slot.
                item.transform.SetParent(parent, false);
                item.gameObject.SetActiveFast(true);
                f(item, data[i], i);
            }
        }
        // Hiding first removes surplus items from view this frame, because the Destroy in
        // DeleteChildren only takes effect later.
        for (int i = length; i < childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActiveFast(false);
        }
        Util.DeleteChildren(parent, length);
    }


    // 委托定义
    public delegate void BoolParamFunction(bool param);
    public delegate void FloatParamFunction(float param);
    public delegate void InputControlParamFunction(InputControl param);
    public delegate void IntParamFunction(int param);
    public delegate void LongParamFunction(long param);
    public delegate void MoreIntParamFunction(params int[] args);
    public delegate void NoneParamFunction();
    public delegate bool NoneParamReturnBoolFunction();
    public delegate void OnDragItemParamFunction(OnDragItem param);
    /// <summary>
    /// Argument order matches the calls in RenderItemList: the reused or new item, its data entry,
    /// then the zero-based index.
    /// </summary>
    public delegate void RenderItemListCallback<P, T>(P item, T data, int index);
    public delegate void StringParamFunction(string param);
    public delegate void TransformDeleagte(Transform t);
    /// <summary>
    /// Depth-first pre-order: callback sees t before any of its descendants. childCount is re-read
    /// on each pass, so children the callback adds under t are also visited. A null callback just
    /// walks the tree.
    /// </summary>
    public static void TraversalTransform(Transform t, TransformDeleagte callback)
    {
        callback?.Invoke(t);
        if(t.childCount == 0)
        {
            return;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            TraversalTransform(t.GetChild(i), callback);
        }
    }

    public static Vector2 GetUIPos(this GameObject go)
    {
        // Offsets the mouse from the screen centre, then scales by the ratio of the object's
        // sizeDelta to the screen size. On 1920×1080 with sizeDelta 960×540, the mouse at (1440,
        // 810) gives offset (480, 270), which becomes (240, 135). Screen.width / 2 is integer
        // division.
        Vector2 screenPos = go.GetComponent<RectTransform>().sizeDelta;
        Vector2 mousePlace = GetMousePosition();
        Vector2 originpos = new Vector2();
        originpos.x = mousePlace.x - Screen.width / 2;
        originpos.y = mousePlace.y - Screen.height / 2;

        Vector2 desiredpos = new Vector2();
        desiredpos.x = originpos.x * (screenPos.x / Screen.width);
        desiredpos.y = originpos.y * (screenPos.y / Screen.height);

        return desiredpos;
    }

    public static bool IsInteractionBeUsed(ArticleBaseInfo info)
    {
        // Linear scan over every room object; returns true as soon as any usedInfoList holds
        // info.id.
        bool isBeUse = false;
        foreach(var rom in GameController.manager.envInfo.roomObjectInfoDict)
        {
            if(rom.Value.usedInfoList.Contains(info.id))
            {
                isBeUse = true;
                break;
            }
        }
        return isBeUse;
    }

    public static bool IsInteractionInUsedObject(int handleId, int usedId)
    {
        bool contains = false;
        // The key is checked first, so an unknown handleId returns false instead of throwing from
        // the indexer.
        if(GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(handleId) && 
            GameController.manager.envInfo.roomObjectInfoDict[handleId].usedInfoList.Count > 0 && 
            GameController.manager.envInfo.roomObjectInfoDict[handleId].usedInfoList.Contains(usedId))
        {
            contains = true;
        }
        return contains;
    }

    public static void CloseModel(string name)
    {
        // GameObject.Find only returns active objects, so an already hidden or missing model is
        // not found. The catch swallows the resulting error, making the call a no-op.
        try
        {
            var obj = GameObject.Find(name);
            obj.SetActiveFast(false);
        }
        catch
        {
        }
    }

    public static void MoveToBackpack(Transform transform, int toolId, bool isShow = false, NoneParamFunction callback = null)
    {
        GameController.manager.disablePlayerMove = true;
        // With an Image, the item fades out over 1 second, linear, and the tool is added only when
        // the fade completes. Without one, the tool is added and the callback runs immediately.
        // The callback always runs after DataUtil.AddTool.
        Image image = transform.gameObject.GetComponent<Image>();
        if (image != null)
        {
            // The layer is captured before the fade, so the same layer is re-enabled in OnComplete
            // even if the stack changes in the meantime.
            KeystrokeLayer layer = QA.keystrokeMan.keystorkeLayerStack.Peek();
            QA.keystrokeMan.SetLayerEnable(false, layer);
            // The fading image stops receiving clicks, so it cannot be clicked again and add the
            // tool a second time.
            image.raycastTarget = false;
            image.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(()=>{
                QA.keystrokeMan.SetLayerEnable(true, layer);
                DataUtil.AddTool(toolId);
                transform.gameObject.SetActiveFast(isShow);
                callback?.Invoke();
            });
        }
        else
        {
            transform.gameObject.SetActiveFast(isShow);
            DataUtil.AddTool(toolId);
            callback?.Invoke();
        }
        GameController.manager.disablePlayerMove = false;
        // Runs as soon as the fade starts, not when it ends, so the named scene model is hidden
        // while the UI image is still fading.
        ToolInfo toolInfo = QA.toolMan.toolInfoDict[toolId];
        if (toolInfo != null)
            Util.CloseModel(toolInfo.modelName);
    }

    // 物品点击操作
    public static void ClickableOperation(ArticleBaseInfo info)
    {
        // No feedback for the current state means no sound and no action.
        ArticleFeedbackInfo feedbackInfo = QA.articleMan.GetCurFeedback(info);
        if (feedbackInfo == null)
        {
            return;
        }
        try
        {
            // An empty or null sound name falls back to a default effect. Any exception from
            // playback is logged and does not stop the feedback from being handled.
            if (feedbackInfo.interactionSound != null&&feedbackInfo.interactionSound.Length!=0)
            {
                SoundManager.instance.PlayEffect("Music/" + feedbackInfo.interactionSound, false);
            }
            else
            {
                SoundManager.instance.PlayEffect("Music/0 Prologue/interactive1", false);
            }
        }
        catch
        {
            Debug.LogError("没有添加音效");
        }
        
        switch (feedbackInfo.type)
        {
            // 文本
            case ArticleFeedbackType.TEXT:
                QA.dialogUI.ShowTip(feedbackInfo.textIdList);
                break;
            // 对话
            case ArticleFeedbackType.DIALOG:
                // extra must be a decimal integer here; int.Parse throws on anything else, and
                // nothing in this method catches it.
                QA.dialogUI.ShowDialog(int.Parse(feedbackInfo.extra));
                break;
            // 页面
            case ArticleFeedbackType.PREFAB:
                QA.interfaceUIMan.ShowPage(feedbackInfo.extra);
                if(feedbackInfo.openPrefabText != null && feedbackInfo.openPrefabText.Count > 0)
                {
                    // The first character of the first id picks the follow-up: "5" opens a dialog,
                    // anything else shows a tip. The 0.4 s scaled delay lets the page open first.
                    // A dialog already in finishedDialogIdList is not shown again.
                    string res = feedbackInfo.openPrefabText[0].Substring(0, 1);
                    DelayExecuteWithSecond(0.4f, () =>
                    {
                        if (res == "5")
                        {
                            // 5xx对话
                            if (GameController.manager.envInfo.finishedDialogIdList.Contains(int.Parse(feedbackInfo.openPrefabText[0])))
                            {
                                return;
                            }
                            QA.dialogUI.ShowDialog(int.Parse(feedbackInfo.openPrefabText[0]));
                        }
                        else
                        {
                            // 4xxxxxx文本
                            QA.dialogUI.ShowTip(feedbackInfo.openPrefabText[0], null);
                        }
                    });
                }
                break;
            // 道具
            case ArticleFeedbackType.ITEM:

                // An item without an id is logged and skipped before anything fades or any task is
                // added.
                if(string.IsNullOrEmpty(feedbackInfo.extra))
                {
                    Debug.Log("没写道具ID:" + info.id);
                    return;
                }
                // The clicked article's own object is faded and hidden (isShow false). Follow-up
                // text waits for the tool to be added. A dialog uses only the first id, while
                // ShowTip receives the whole list.
                MoveToBackpack(info.gameObject.transform, int.Parse(feedbackInfo.extra), false, ()=>{
                    if(feedbackInfo.extraTextIds != null && feedbackInfo.extraTextIds.Count > 0)
                    {
                        if(feedbackInfo.extraTextIds[0].Substring(0, 1) == "5")
                        {
                            // 5xx对话
                            if (GameController.manager.envInfo.finishedDialogIdList.Contains(int.Parse(feedbackInfo.extraTextIds[0])))
                            {
                                return;
                            }
                            QA.dialogUI.ShowDialog(int.Parse(feedbackInfo.extraTextIds[0]));
                        }
                        else // 4xxxxxx文本
                        {
                            QA.dialogUI.ShowTip(feedbackInfo.extraTextIds);
                        }
                    }
                });
                // The task is added right away, without waiting for the fade and the tool grant to
                // finish.
                if(feedbackInfo.taskId != 0)
                {
                    QA.taskMan.AddTaskId(feedbackInfo.taskId);
                }
                break;
            //场景跳转
            case ArticleFeedbackType.SCENE:
                // A blank target scene does nothing. Otherwise the transition effect starts, and
                // the loading UI's Show callback performs the load, passing the article id along.
                if(string.IsNullOrEmpty(feedbackInfo.extra))
                {
                    break;
                }
                QA.sceneLoadMan.PlayChangeSceneEffect(SceneManager.GetActiveScene().name, feedbackInfo.extra, true);
                GameController.manager.sceneLoadingUI.Show(()=>{
                    QA.sceneLoadMan.LoadScene(SceneManager.GetActiveScene().name, feedbackInfo.extra, info.id);
                }, 1);
                break;
            // 详情页
            case ArticleFeedbackType.DETAIL:
                // Tip text and task are handled independently; either, both or neither may apply.
                GameController.manager.detailPageUI.Show(info);
                if (feedbackInfo.openPrefabText != null && feedbackInfo.openPrefabText.Count > 0)
                {
                    QA.dialogUI.ShowTip(feedbackInfo.openPrefabText);
                }
                if (feedbackInfo.taskId != 0)
                {
                    Debug.LogError(feedbackInfo.taskId);
                    QA.taskMan.AddTaskId(feedbackInfo.taskId);
                }
                break;
            //其他交互
            default:
                break;
        }
    }

    public static void FadeInSkeleton(this GameObject go, string animKey = "", float time = 0, NoneParamFunction callback = null)
    {
        SkeletonAnimation skeletonAnim = go.GetComponent<SkeletonAnimation>();
        if(skeletonAnim == null)
        {
            return;
        }

        // An empty or blank animKey only activates the object and calls callback, with no fade. A
        // missing SkeletonAnimation returns without calling callback.
        if (animKey.Trim().Length == 0 )
        {
            go.SetActiveFast(true);
            callback?.Invoke();
            return;
        }
        if (skeletonAnim != null && animKey.Trim().Length != 0)
        {
            // Resetting the pose and clearing tracks makes animKey start from the setup pose
            // rather than from whatever pose an earlier animation left. The animation plays once,
            // not looping.
            skeletonAnim.skeleton.SetSlotsToSetupPose();
            skeletonAnim.skeleton.SetBonesToSetupPose();
            skeletonAnim.state.ClearTracks();
            skeletonAnim.SetAnimation(animKey, false);
            // Scaled 0.1 s wait before the renderer is touched. A missing MeshRenderer or an empty
            // material list then returns without activating the object or calling callback.
            Util.DelayExecuteWithSecond(0.1f, () =>
            {
                //把renderer 淡入
                MeshRenderer renderer = go.GetComponent<MeshRenderer>();
                if (renderer == null || renderer.sharedMaterials.Length == 0)
                {
                    return;
                }
                // sharedMaterials are shared with every renderer using those assets, so the fade
                // changes them all, and each tween's OnComplete sets the color back. The RGB of
                // material 0 is applied to every material, in both the fade and the restore.
                Color originColor = renderer.sharedMaterials[0].GetColor("_Color");
                if (Mathf.Approximately(time, 0))
                {
                    go.SetActiveFast(true);
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        renderer.sharedMaterials[i].SetColor("_Color", new Color(originColor.r,originColor.g,originColor.b,1));
                    }
                    callback?.Invoke();
                }
                else
                {
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        int index = i;
                        // Every material goes to alpha 0 before activation, so the object never
                        // shows a full-opacity frame before the fade.
                        renderer.sharedMaterials[index].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 0));
                    }

                    go.SetActiveFast(true);
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        // The per-iteration copy gives each OnComplete closure its own index; the
                        // shared loop variable would hold Length by the time the tweens finish.
                        int index = i;
                        Tween tween = renderer.sharedMaterials[index].DOColor(new Color(originColor.r, originColor.g, originColor.b, 1), "_Color", time);
                        // All tweens have the same duration, so only the last one invokes
                        // callback, and it fires once when they all finish together.
                        if (index == renderer.sharedMaterials.Length - 1)
                        {
                            tween.OnComplete(()=>{
                                callback?.Invoke();
                                Debug.LogError(skeletonAnim.AnimationState.GetCurrent(0).Loop);
                                renderer.sharedMaterials[index].SetColor("_Color",originColor);
                            });
                        }
                        else
                        {
                            tween.OnComplete(()=>{ renderer.sharedMaterials[index].SetColor("_Color", originColor); });
                        }
                    }
                }
            });
        }
        else
        {
            callback?.Invoke();
        }
    }

    public static async UniTask AsyncFadeInSkeleton(GameObject go, string animKey = "", float time = 0)
    {
        // Async twin of FadeInSkeleton without a callback. Awaiting it covers the animation start,
        // the scaled 0.1 s delay and the whole fade. Early exits complete the task without fading.
        SkeletonAnimation skeletonAnim = go.GetComponent<SkeletonAnimation>();
        if (skeletonAnim == null)
        {
            return;
        }

        if (animKey.Trim().Length == 0)
        {
            go.SetActiveFast(true);
            return;
        }
        if (skeletonAnim != null && animKey.Trim().Length != 0)
        {
            skeletonAnim.skeleton.SetSlotsToSetupPose();
            skeletonAnim.skeleton.SetBonesToSetupPose();
            skeletonAnim.state.ClearTracks();
            skeletonAnim.SetAnimation(animKey, false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.1), false, PlayerLoopTiming.Update);
            //把renderer 淡入
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            if (renderer == null || renderer.sharedMaterials.Length == 0)
            {
                return;
            }
            Color originColor = renderer.sharedMaterials[0].GetColor("_Color");
            if (Mathf.Approximately(time, 0))
            {
                go.SetActiveFast(true);
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    renderer.sharedMaterials[i].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 1));
                }
            }
            else
            {
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    int index = i;
                    renderer.sharedMaterials[index].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 0));
                }

                go.SetActiveFast(true);
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    int index = i;
                    Tween tween = renderer.sharedMaterials[index].DOColor(new Color(originColor.r, originColor.g, originColor.b, 1), "_Color", time);
                    if (index == renderer.sharedMaterials.Length - 1)
                    {
                        // Only the last tween is awaited; the others run at the same time with the
                        // same duration and have finished by then.
                        await tween;
                    }
                }
                // Puts every shared material back to material 0's captured color once the fade has
                // finished.
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    renderer.sharedMaterials[i].SetColor("_Color", originColor);
                }
            }
        }
    }

    public static void FadeOutSkeleton(this GameObject go, string animKey = "", float time = 0, NoneParamFunction callback = null)
    {
        SkeletonAnimation skeletonAnim = go.GetComponent<SkeletonAnimation>();
        // Without a SkeletonAnimation or a non-blank animKey, the object is hidden and callback
        // runs immediately. Unlike fade-in, the pose is not reset before the animation starts.
        if (skeletonAnim != null && animKey.Trim().Length != 0)
        {
            skeletonAnim.GetComponent<SkeletonAnimation>().SetAnimation(animKey, false);
            // Waits two end-of-frame yields before reading the renderer. A missing renderer or
            // material list then returns without hiding the object or calling callback.
            Util.DelayExecuteWithFrame(2,()=>{
                MeshRenderer renderer = go.GetComponent<MeshRenderer>();
                if (renderer == null || renderer.sharedMaterials.Length == 0)
                {
                    return;
                }
                if(Mathf.Approximately(time,0))
                {
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        // Each material keeps its own current color here, unlike fade-in, which
                        // uses material 0's color for all.
                        Color originColor = renderer.sharedMaterials[i].GetColor("_Color");
                        renderer.sharedMaterials[i].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 0));
                    }
                    go.SetActiveFast(false);
                    callback?.Invoke();
                }
                else{
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        int index = i;
                        Color originColor = renderer.sharedMaterials[index].GetColor("_Color");
                        // Linear ease; the last material's tween hides the object and calls
                        // callback, then each tween restores its material's color once the object
                        // is inactive.
                        Tween tween = renderer.sharedMaterials[index].DOColor(new Color(originColor.r, originColor.g, originColor.b, 0), "_Color", time).SetEase(Ease.Linear);
                        if (index == renderer.sharedMaterials.Length - 1)
                        {
                            tween.OnComplete(()=>{
                                go.SetActiveFast(false);
                                callback?.Invoke();
                                renderer.sharedMaterials[index].SetColor("_Color", originColor);
                            });
                        }
                        else
                        {
                            tween.OnComplete(()=>{ renderer.sharedMaterials[index].SetColor("_Color", originColor); });
                        }
                    }
                }
            });
        }
        else
        {
            go.SetActiveFast(false);
            callback?.Invoke();
        }
    }

    public static async UniTask AsyncFadeOutSkeleton(this GameObject go, string animKey = "", float time = 0)
    {
        SkeletonAnimation skeletonAnim = go.GetComponent<SkeletonAnimation>();
        if (skeletonAnim != null && animKey.Trim().Length != 0)
        {
            skeletonAnim.GetComponent<SkeletonAnimation>().SetAnimation(animKey, false);
            // The scaled 0.1 s wait below applies only when time is non-zero, so a timed fade-out
            // starts two frames plus 0.1 s after the animation is set.
            await UniTask.DelayFrame(2);
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            if (renderer == null || renderer.sharedMaterials.Length == 0)
            {
                return;
            }
            if (Mathf.Approximately(time, 0))
            {
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    Color originColor = renderer.sharedMaterials[i].GetColor("_Color");
                    renderer.sharedMaterials[i].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 0));
                }
                go.SetActiveFast(false);
            }
            else
            {
                await UniTask.Delay(TimeSpan.FromSeconds(0.1), false, PlayerLoopTiming.Update);
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    int index = i;
                    Color originColor = renderer.sharedMaterials[index].GetColor("_Color");
                    Tween tween = renderer.sharedMaterials[index].DOColor(new Color(originColor.r, originColor.g, originColor.b, 0), "_Color", time).SetEase(Ease.Linear);
                    if (index == renderer.sharedMaterials.Length - 1)
                    {
                        // Only the last tween is awaited; the others share its duration, so the
                        // object is hidden once all have reached alpha 0.
                        await tween;
                        go.SetActiveFast(false);
                    }
                }
                // Alpha is set back to 1 while RGB is kept, so a material that started below full
                // opacity returns fully opaque rather than at its earlier alpha.
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    Color originColor = renderer.sharedMaterials[i].GetColor("_Color");
                    renderer.sharedMaterials[i].SetColor("_Color", new Color(originColor.r, originColor.g, originColor.b, 1));
                }
            }
        }
        else
        {
            go.SetActiveFast(false);
        }
    }

    /// <summary>
    /// 固定时间轮询指定次数，进行逻辑处理,请注意，必须使用GameController对应的游戏对象启动协程
    /// </summary>
    /// <param name="sec">间隔时间 单位：秒</param>
    /// <param name="times">执行次数</param>
    /// <param name="func">每次执行的轮询方法</param>
    /// <param name="finishCallback">轮询完成的回调</param>
    /// <param name="stopCallback">轮询停止的回调</param>
    /// <returns>Coroutine类型的轮询实例化</returns>
    public static Coroutine LoopExecuteWithSeconds(float sec, int times, NoneParamFunction func, NoneParamFunction finishCallback = null, NoneParamReturnBoolFunction stopCallback = null)
    {
        // The coroutine lives on GameController.manager; stop it with the returned Coroutine to
        // end early, in which case finishCallback never runs.
        return GameController.manager.StartCoroutine(LoopExecutingWithSeconds(sec, times, func, finishCallback, stopCallback));
    }

    /// <summary>
    /// A negative times loops int.MaxValue times. times 0 runs finishCallback at once, inside the
    /// StartCoroutine call. With times 3 and sec 1, func runs at about 0, 1 and 2 s, and
    /// finishCallback at about 3 s.
    /// </summary>
    private static System.Collections.IEnumerator LoopExecutingWithSeconds(float sec, int times, NoneParamFunction func, NoneParamFunction finishCallback = null, NoneParamReturnBoolFunction stopCallback = null)
    {
        if(times < 0)
        {
            times = int.MaxValue;
            //轮询无限次
        }
        while (times > 0)
        {
            // While stopCallback returns true the loop pauses frame by frame. The pause does not
            // use up a count, and func resumes when it turns false.
            while (stopCallback != null && stopCallback())
            {
                //如果提供了stopCallback，并且返回true
                yield return new WaitForEndOfFrame();
            }
            //执行方法
            func?.Invoke();
            yield return new WaitForSeconds(sec);
            times--;
        }
        finishCallback?.Invoke();
    }


    /// <summary>
    /// Linear map from [min, max] onto [minMapping, maxMapping], clamped to the target range. With
    /// 0–10 mapped to 0–100, x 2.5 gives 25 and x 12 gives 100. min must differ from max, or the
    /// float division yields infinity or NaN.
    /// </summary>
    public static float Remap(float min, float max, float minMapping, float maxMapping, float x)
    {
        float difference = max - min;

        return Mathf.Clamp((maxMapping - minMapping) / difference * (x - min) + minMapping, minMapping, maxMapping);
    }

    //删除组件
    public static void RemoveComponent<T>(GameObject go, bool isRunMode = false) where T : UnityEngine.Object
    {
        // Removes every component of type T, last first. isRunMode true uses the deferred Destroy
        // meant for play mode; false uses DestroyImmediate, as edit-time code requires.
        T[] components = go.GetComponents<T>();
        if (components.Length > 0)
        {
            for (int i = components.Length - 1; i >= 0; i--)
            {
                if (isRunMode)
                {
                    GameObject.Destroy(components[i]);
                }
                else
                {
                    GameObject.DestroyImmediate(components[i]);
                }
            }
        }
    }

    /// <summary>
    /// 获取物体相对于UI的位置
    /// </summary>
    public static Vector3 GetScreenPosition(GameObject target)
    {
        // Viewport coordinates (0–1) are moved to centre at 0 and scaled by the canvas size,
        // giving an offset from the canvas centre. Viewport (0.75, 0.5) on a 1920×1080 canvas
        // gives (480, 0); z is 0.
        Vector3 desPos = Camera.main.WorldToViewportPoint(target.transform.position);
        RectTransform rect = GameController.manager.uiCanvas.GetComponent<RectTransform>();
        Vector2 screenPosition = Vector2.zero;
        screenPosition.x = (desPos.x - 0.5f) * rect.sizeDelta.x;
        screenPosition.y = (desPos.y - 0.5f) * rect.sizeDelta.y;
        return screenPosition;
    }

    //查找物体的方法
    public static T Find<T>(string name, int childIndex = -1) where T : UnityEngine.Object
    {
        // childIndex −1 means the found object itself, otherwise that child. An inactive or
        // missing object, or a bad child index, is logged and returns null. A missing component
        // returns null without a log.
        try
        {
            GameObject uiImageGo;
            if (childIndex != -1)
            {
                uiImageGo = GameObject.Find(name).transform.GetChild(childIndex).gameObject;
            }
            else
            {
                uiImageGo = GameObject.Find(name).transform.gameObject;
            }

            return uiImageGo.GetComponent<T>();
        }
        catch
        {
            Debug.LogError("没有找到" + name + "!");
            return null;
        }
    }

    public static void MoveToPos(NavMeshAgent navMeshAgent, Vector3 desPos, NoneParamFunction finishCallback)
    {
        // The arrival check polls every frame on the manager's coroutine. It uses straight-line
        // distance including height, under 1 unit. finishCallback runs before the path is reset.
        // If the agent never gets that close, the callback never runs.
        navMeshAgent.isStopped = false;
        navMeshAgent.destination = desPos;
        Util.DelayExecute(() =>
        {
            finishCallback?.Invoke();
            navMeshAgent.ResetPath();
            navMeshAgent.isStopped = true;
        }, () => {
            return Vector3.Distance(navMeshAgent.gameObject.transform.position, desPos) < 1;
        });
    }

    //获取相对某个UI的未知
    public static Vector3 GetRelativePositionInUI(RectTransform originRectTransform, Transform calGo)
    {
        // Converts the world position into the RectTransform's local space, so the parent's
        // position, rotation and scale are all taken into account.
        return originRectTransform.InverseTransformPoint(calGo.transform.position);
    }

    public static void ClearInterfaceUIPrefabs()
    {
        // Page objects are destroyed and the stack and dictionary cleared together, so the UI
        // manager keeps no references to destroyed pages.
        Util.DeleteChildren(GameController.manager.interfaceUIManager.activePageParent, 0);
        Util.DeleteChildren(GameController.manager.interfaceUIManager.unactivePageParent, 0);
        GameController.manager.interfaceUIManager.activePageStack.Clear();
        GameController.manager.interfaceUIManager.unactivePageDict.Clear();
    }

    public static void ShowDangerousLog(string msg)
    {
    }

    public static bool IsNumber(string s)
    {
        // Null, empty or whitespace-only input is false. After that only ASCII digits match, so
        // "-5", "1.5" and " 12" are all false.
        if (String.IsNullOrWhiteSpace(s))
            return false;

        Regex check = new Regex(@"^[0-9]*$");
        check.IsMatch(s);

        return check.IsMatch(s);
    }

    public static Texture2D CaptureCamera(this Camera camera)
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);

        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        // The camera renders once into the screen-sized target; the ReadPixels below needs rt set
        // as RenderTexture.active first.
        camera.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);  // 注：这个时候，它是从RenderTexture.active中读取像素
        screenShot.Apply();

        //缩放图
        int width = Screen.width / 8;
        int height = Screen.height / 8;
        // Nearest-sample downscale by 8: output pixel (i, j) copies source pixel (8i, 8j).
        // 1920×1080 becomes 240×135, and the clamps keep sampling inside the source. The caller
        // owns the returned texture.
        Texture2D newScreenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        for (int i = 0; i < newScreenShot.width; i++)
        {
            for (int j = 0; j < newScreenShot.height; j++)
            {
                newScreenShot.SetPixel(i, j, screenShot.GetPixel(Mathf.Clamp(i * 8, 0, Screen.width - 1), Mathf.Clamp(j * 8, 0, Screen.height - 1)));
            }
        }
        newScreenShot.Apply();
        GameObject.Destroy(screenShot);
        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        return newScreenShot;
    }

    public static Sprite GetSpriteFromTexture(this Texture2D tex)
    {
        // Uses the whole texture with a centred pivot; other Sprite.Create settings stay at their
        // defaults.
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    public static Vector2 GetMousePosition()
    {
        // In Console mode the virtual cursor replaces the hardware mouse. Otherwise
        // Input.mousePosition is used, in pixels from the bottom-left, with its z dropped.
        if(GameController.manager.operatingMode == OperatingMode.Console)
        {
            return QA.virtualMouseUI.GetMousePosition();
        }
        return Input.mousePosition;
    }

    public static List<T> RandomSort<T>(List<T> list)
    {
        // Each item is inserted at a random index from 0 to the current count, which gives a
        // uniform shuffle. The input list is left untouched, and a new list is returned.
        var randomList = new System.Random();
        List<T> newList = new List<T>();
        foreach (var item in list)
        {
            var index = randomList.Next(newList.Count + 1);
            newList.Insert(index, item);
        }
        return newList;
    }

    public static List<int> GetIndexsOfString(string text, char c)
    {
        // Returns every position of c in ascending order; "a,b,c" with ',' gives [1, 3], and no
        // match gives an empty list.
        List<int> indexs = new List<int>();
        char[] chars = text.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == c)
            {
                indexs.Add(i);
            }
        }
        return indexs;
    }

    /// <summary>
    /// 时间转时间戳
    /// </summary>
    /// <param name="dateTime"></param>
    public static double GetTimeStampFromDateTime(DateTime dateTime)
    {
        // Plain DateTime subtraction ignores Kind, so a local-time argument is measured against
        // midnight 1970 on the same clock rather than against UTC. Fractional seconds are kept.
        return (dateTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
    }

    /// <summary>
    /// 时间戳转时间
    /// </summary>
    /// <param name="timeStampSecond"></param>
    public static DateTime GetDateTimeFromTimeStamp(int timeStampSecond)
    {
        // The result has Kind Unspecified and holds the epoch-based clock time. An int limits
        // input to int.MaxValue seconds after the epoch.
        return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(timeStampSecond);
    }

    public static async void Vibrate(float intensity, float duration)
    {
    }



    /// <summary>
    /// 交换位置
    /// </summary>
    /// <typeparam name="T">类型</typeparam>
    /// <param name="list">列表</param>
    /// <param name="index1">第几个元素</param>
    /// <param name="index2">第几个元素</param>
    /// <returns></returns>
    public static List<T> Swap<T>(List<T> list, int index1, int index2)
    {
        // Swaps in place and returns the same list for chaining. Equal indices leave it unchanged;
        // an out-of-range index throws.
        T temp = list[index1];
        list[index1] = list[index2];
        list[index2] = temp;
        return list;
    }

    public static TipUI FindTipUI(Transform trans)
    {
        // Walks up from trans itself to the first object with BaseInterfaceUI. Then only that
        // object's direct children are checked, in order, and the first TipUI found is returned.
        // It returns null if no such ancestor exists or none of its children has a TipUI.
        Transform temp = trans;
        Transform tipUIParent = null;
        while (temp != null)
        {
            if (temp.GetComponent<BaseInterfaceUI>() != null)
            {
                //查找到顶层UI
                tipUIParent = temp;
                break;
            }
            temp = temp.parent;
        }
        if (tipUIParent != null)
        {
            for (int i = 0; i < tipUIParent.childCount; i++)
            {
                TipUI tipUI = tipUIParent.GetChild(i).GetComponent<TipUI>();
                if (tipUI != null)
                {
                    return tipUI;
                }
            }
        }
        return null;
    }
}
