/*
 * Runs a stack of full-screen interface pages with a cache of hidden ones, and manages which
 * keystroke layers have their exit inputs switched off. ShowPage puts a page on top of
 * activePageStack. It reuses the instance from unactivePageDict or instantiates the prefab under
 * basePageUrl, and deactivates the page below. The HidePage overloads, AsyncHidePage and
 * HideAllPage only remove the top entry. They cache or destroy it, reactivate the new top, and run
 * end-of-stack work once the stack is empty. Most transitions sit behind a mask fade that blocks
 * raycasts. isShowingPage stops a second ShowPage from overlapping one in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceUIManager : MonoBehaviour
{
    /// <summary>
    /// True only for ids listed in showFlipTipIdList; the match is exact and case-sensitive.
    /// </summary>
    public bool ShouldShowFlipTip(string id)
    {
        return showFlipTipIdList.Contains(id);
    }
    
    public Transform unactivePageParent;
    public Transform activePageParent;
    /// <summary>
    /// The top entry is the only page left active. Every entry below it is deactivated by ShowPage
    /// and reactivated when the entries above it are hidden.
    /// </summary>
    public Stack<KeyValuePair<string,GameObject>> activePageStack = new Stack<KeyValuePair<string,GameObject>>();

    private List<string> showFlipTipIdList = new List<string>()
    {
        "ChapterOneDiary"
    };
    /// <summary>
    /// canExit false pushes the layer onto exitLayerStack and disables Escape, mouse button 1 and
    /// Action2 on it. When no layer is given, it uses the top of keystorkeLayerStack instead. A
    /// layer already on the stack is left untouched, so it is never pushed twice. canExit true
    /// removes the given layer, or the top one if none is given, and re-enables those three inputs.
    /// </summary>
    public void SetExitState(bool canExit,KeystrokeLayer layer = null)
    {
        if (canExit)
        {
            if (QA.keystrokeMan.exitLayerStack.Count > 0)
            {
                // 定点取出
                if (layer != null)
                {
                    if (QA.keystrokeMan.exitLayerStack.Contains(layer))
                    {
                        // Stack.ElementAt enumerates from the top, so i is the number of layers
                        // sitting above the target.
                        for (int i = 0; i < QA.keystrokeMan.exitLayerStack.Count; i++)
                        {
                            if (QA.keystrokeMan.exitLayerStack.ElementAt(i) == layer)
                            {
                                // Example: the stack top-first is [A, B, C] and the target is C at
                                // i = 2. A and B go into tempStack, C is popped, then B and A are
                                // pushed back. The result is [A, B] with the original order kept.
                                Stack<KeystrokeLayer> tempStack = new Stack<KeystrokeLayer>();
                                for (int j = 0; j < i; j++)
                                {
                                    tempStack.Push(QA.keystrokeMan.exitLayerStack.Pop());
                                }

                                QA.keystrokeMan.exitLayerStack.Pop();

                                while (tempStack.Count > 0)
                                {
                                    QA.keystrokeMan.exitLayerStack.Push(tempStack.Pop());
                                }

                                break;
                            }
                        }

                        // The inputs are re-enabled only when the layer was found on the stack. A
                        // layer that was never pushed is left as it is.
                        layer.SetKeyEnableState(KeyCode.Escape, canExit);
                        layer.SetMouseEnableState(1, canExit);
                        layer.SetHandleEnableState(InControl.InputControlType.Action2, canExit);
                    }
                }
                else
                {
                    KeystrokeLayer targetLayer = QA.keystrokeMan.exitLayerStack.Pop();
                    targetLayer.SetKeyEnableState(KeyCode.Escape, canExit);
                    targetLayer.SetMouseEnableState(1, canExit);
                    targetLayer.SetHandleEnableState(InControl.InputControlType.Action2, canExit);
                }
            }
        }
        else
        {
            if (layer != null)
            {
                if (!QA.keystrokeMan.exitLayerStack.Contains(layer))
                {
                    QA.keystrokeMan.exitLayerStack.Push(layer);
                    QA.keystrokeMan.exitLayerStack.Peek().SetKeyEnableState(KeyCode.Escape, canExit);
                    QA.keystrokeMan.exitLayerStack.Peek().SetMouseEnableState(1, canExit);
                    QA.keystrokeMan.exitLayerStack.Peek().SetHandleEnableState(InControl.InputControlType.Action2, canExit);
                }
            }
            else
            {
                if (!QA.keystrokeMan.exitLayerStack.Contains(QA.keystrokeMan.keystorkeLayerStack.Peek()))
                {
                    QA.keystrokeMan.exitLayerStack.Push(QA.keystrokeMan.keystorkeLayerStack.Peek());
                    QA.keystrokeMan.exitLayerStack.Peek().SetKeyEnableState(KeyCode.Escape, canExit);
                    QA.keystrokeMan.exitLayerStack.Peek().SetMouseEnableState(1, canExit);
                    QA.keystrokeMan.exitLayerStack.Peek().SetHandleEnableState(InControl.InputControlType.Action2, canExit);
                }
            }
            
        }
    }

    public bool GetEnableExitState(KeystrokeLayer layer)
    {
        // True when the layer is not on exitLayerStack, which means its exit inputs have not been
        // switched off through SetExitState.
        return  QA.keystrokeMan.exitLayerStack.Count <= 0 || !QA.keystrokeMan.exitLayerStack.Contains(layer);
    }
    public Image mask;
    

    /// <summary>
    /// Ignored while another show is in flight, or when id is already the top page. The swap
    /// happens inside the fade-in's completion callback and then waits two more frames.
    /// isShowingPage is cleared only there, so no other ShowPage can start in the meantime.
    /// </summary>
    public void ShowPage(string id)
    {
        if (isShowingPage)
        {
            return;
        }
        
        if (activePageStack.Count > 0 && activePageStack.Peek().Key == id)
        {
            return;
        }
        
        isShowingPage = true;
        // The mask blocks clicks for the whole transition. The fade-out's completion turns
        // raycasts off again after 0.1 s delay plus 0.2 s.
        mask.raycastTarget = true;
        ToolUI.selectedItem = null;
        mask.DOFade(1f, 0.2f).OnComplete(()=>
        {
            mask.DOFade(0f, 0.2f).SetEase(Ease.Linear).OnComplete(() => { mask.raycastTarget = false; }).SetDelay(0.1f);
            // A page hidden earlier without being destroyed is reparented and reactivated instead
            // of being instantiated again. It is then removed from the cache, so it is never in
            // both collections at once.
            if (unactivePageDict.ContainsKey(id))
            {
                Util.DelayExecuteWithFrame(2,() =>
                {
                    if (activePageStack.Count > 0)
                    {
                       activePageStack.Peek().Value.SetActiveFast(false);
                    }
                
                    unactivePageDict[id].transform.SetParent(activePageParent, false);
                    unactivePageDict[id].SetActiveFast(true);
                    unactivePageDict[id].transform.SetAsLastSibling();
                
                
                    activePageStack.Push(new KeyValuePair<string, GameObject>(id, unactivePageDict[id]));
                    
                    
                    unactivePageDict.Remove(id);
                    isShowingPage = false;
                });
            }
            else
            {
                Util.DelayExecuteWithFrame(2,() =>
                {
                    if (activePageStack.Count > 0)
                    {
                        activePageStack.Peek().Value.SetActiveFast(false);
                    }
                    
                    // Example: id "ChapterOneDiary" loads
                    // "Prefab/Pages/InterfaceUI/ChapterOneDiary". The instance is renamed to id so
                    // it has the same name as a cached page.
                    string url = basePageUrl + id;
                    GameObject go = GameObject.Instantiate<GameObject>(QA.resourceMan.GetResource<GameObject>(url));
                    go.transform.name = id;
                    go.transform.SetParent(activePageParent, false);
                    go.transform.SetAsLastSibling();
                    activePageStack.Push(new KeyValuePair<string, GameObject>(id,go));
                    isShowingPage = false;
                });
            }

        }).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// Waits 0.5 s, which covers the 0.2 s fade-in plus the two-frame delay, before invoking
    /// callback. It then resolves only after no entry with this id is left on activePageStack, that
    /// is, once the page has been hidden again.
    /// </summary>
    public async UniTask AsyncShowPage(string id, Util.NoneParamFunction callback = null)
    {
        ShowPage(id);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        callback?.Invoke();
        await UniTask.WaitUntil(()=>
            {
                bool result = true;
                foreach (var page in activePageStack)
                {
                    if (page.Key == id)
                    {
                        result = false;
                        break;
                    }
                }
                return result;
            });
    }

    /// <summary>
    /// Immediate hide with no mask fade. The bool overload is the one that HideAllPage's
    /// HidePage(id, false) calls. Only the top page can be hidden; a page found deeper in the stack
    /// is logged and left alone. HideInterfaceMessage is published before the page is deactivated
    /// and cached.
    /// </summary>
    public void HidePage(string id,bool isEffect,ITinyMessage message = null)
    {
        
        GameObject go = null;
        foreach (var page in activePageStack)
        {
             if (page.Key == id)
             {
                 go = page.Value;
                 break;
             }
        }
        if (go == null)
        {
            Debug.LogError("not exist page");
            return;
        }

        if (go != activePageStack.Peek().Value)
        {
            Debug.LogError("not top page");
            return;
        }
        
        QA.msgHub.Publish(new HideInterfaceMessage(id));
        
        
        go.SetActiveFast(false);
        unactivePageDict[id] = go;
        go.transform.SetParent(unactivePageParent, false);
        activePageStack.Pop();
       if (activePageStack.Count > 0)
       {
           activePageStack.Peek().Value.SetActiveFast(true);
       }

        if (message != null)
        {
            GameController.manager.messageHub.Publish(message);
        }
        
        // The end-of-stack work runs only when the last page closes: pre-task dialogs are
        // validated and the backpack button is shown unless curChapter is 100005.
        if (activePageStack.Count == 0)
        {
            QA.dialogMan.ValidAllPreTaskDialog();
            GameUI.instance.ShowBackpackBtn = !(GameController.manager.envInfo.curChapter == 100005);
        }
    }

    public bool isShowingPage = false;

    /// <summary>
    /// Faded variant with the same checks and order as the immediate overload. isDestroy destroys
    /// the page instead of caching it, so the next ShowPage for that id instantiates it again. The
    /// mask fade-out starts before the checks, so an early return still releases raycasts.
    /// </summary>
    public void HidePage(string id,TinyMessenger.ITinyMessage message = null, bool isDestroy = false)
    {
        mask.raycastTarget = true;
        mask.DOFade(1f, 0.2f).OnComplete(() =>
        {
            mask.DOFade(0f, 0.2f).SetEase(Ease.Linear).OnComplete(() => { mask.raycastTarget = false; });
            GameObject go = null;
            foreach (var page in activePageStack)
            {
                if (page.Key == id)
                {
                    go = page.Value;
                    break;
                }
            }

            if (go == null)
            {
                Debug.LogError("not exist page");
                return;
            }

            if (go != activePageStack.Peek().Value)
            {
                Debug.LogError("not top page");
                return;
            }

            QA.msgHub.Publish(new HideInterfaceMessage(id));


            // Popping before the destroy or cache step means the Peek below sees the page
            // underneath.
            activePageStack.Pop();
            
            if (isDestroy)
            {
                Destroy(go);
            }
            else
            {
                go.SetActiveFast(false);
                unactivePageDict[id] = go;
                go.transform.SetParent(unactivePageParent, false);
            }

            
            if (activePageStack.Count > 0)
            {
                activePageStack.Peek().Value.SetActiveFast(true);
            }
            
            if (message != null)
            {
                GameController.manager.messageHub.Publish(message);
            }
        
            if (activePageStack.Count == 0)
            {
                QA.dialogMan.ValidAllPreTaskDialog();
                GameUI.instance.ShowBackpackBtn = !(GameController.manager.envInfo.curChapter == 100005);
            }
            
        }).SetEase(Ease.Linear);
    }

     /// <summary>
     /// Awaitable version. It fades in, swaps, then fades out before returning. Unlike the other
     /// overloads it does not set ShowBackpackBtn, and an early return still fades the mask out and
     /// releases raycasts.
     /// </summary>
     public async UniTask AsyncHidePage(string id,ITinyMessage message = null, bool isDestroy = false)
     {
         mask.raycastTarget = true;
         await mask.DOFade(1f, 0.2f).SetEase(Ease.Linear);
         
             GameObject go = null;
             foreach (var page in activePageStack)
             {
                 if (page.Key == id)
                 {
                     go = page.Value;
                     break;
                 }
             }

             if (go == null)
             {
                 Debug.LogError("not exist page");
                 await mask.DOFade(0f, 0.2f).SetEase(Ease.Linear);
                 mask.raycastTarget = false;
                 return;
             }

             if (go != activePageStack.Peek().Value)
             {
                 Debug.LogError("not top page");
                 await mask.DOFade(0f, 0.2f).SetEase(Ease.Linear);
                 mask.raycastTarget = false;
                 return;
             }

             QA.msgHub.Publish(new HideInterfaceMessage(id));

             activePageStack.Pop();

             if (isDestroy)
             {
                 Destroy(go);
             }
             else
             {
                 go.SetActiveFast(false);
                 unactivePageDict[id] = go;
                 go.transform.SetParent(unactivePageParent, false);
             }

             if (activePageStack.Count > 0)
             {
                 activePageStack.Peek().Value.SetActiveFast(true);
             }

             if (message != null)
             {
                 GameController.manager.messageHub.Publish(message);
             }

             if (activePageStack.Count == 0)
             {
                 QA.dialogMan.ValidAllPreTaskDialog();
             }
         await mask.DOFade(0f, 0.2f).SetEase(Ease.Linear);
         mask.raycastTarget = false;
    }

    /// <summary>
    /// Destroys every active and cached page without fading, publishing messages or running the
    /// end-of-stack work, and leaves both collections empty.
    /// </summary>
    public void DestroyAllPage()
    {
        int originPageContNum = activePageStack.Count;
        Debug.LogError(originPageContNum);
        for (int i = originPageContNum - 1; i >=  0; i--)
        {
            // ElementAt counts from the top, so this walks from the bottom entry up to the top
            // one.
            Destroy(activePageStack.ElementAt(i).Value);
        }
        activePageStack.Clear();
        for (int i = unactivePageDict.Keys.Count-1; i>=0; i--)
        {
            Destroy(unactivePageDict[unactivePageDict.Keys.ElementAt(i)]);
        }
        
        unactivePageDict.Clear();
    }
    /// <summary>
    /// The loop count is taken before hiding starts, and each pass hides whatever is currently on
    /// top. Example: three pages lead to three immediate HidePage calls, top first. callback runs
    /// after the stack has been emptied.
    /// </summary>
    public void HideAllPage(Util.NoneParamFunction callback = null)
    {
        mask.DOFade(1f, 0.2f).OnComplete(() =>
        {
            mask.DOFade(0f, 0.2f).SetEase(Ease.Linear);
            int originPageContNum = activePageStack.Count;
            for (int i = 0; i < originPageContNum; i++)
            {
                string id = activePageStack.Peek().Key;
                HidePage(id, false);
            }
            callback?.Invoke();
        }).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// Same hiding as HideAllPage. The await resolves once no page still on the stack is active in
    /// the hierarchy. Because hidden pages are popped, this holds once the stack is empty, or
    /// straight away when it starts empty.
    /// </summary>
    public async UniTask AsyncHideAllPage(Util.NoneParamFunction callback = null)
    {
        mask.DOFade(1f, 0.2f).OnComplete(() =>
        {
            mask.DOFade(0f, 0.2f).SetEase(Ease.Linear);
            int originPageContNum = activePageStack.Count;
            for (int i = 0; i < originPageContNum; i++)
            {
                string id = activePageStack.Peek().Key;
                HidePage(id, false);
            }
            callback?.Invoke();
        }).SetEase(Ease.Linear);
        
        await UniTask.WaitUntil(()=>
        {
            bool result = true;
            foreach (var page in activePageStack)
            {
                if (page.Value.activeInHierarchy)
                {
                    result = false;
                    break;
                }
            }

            return result;
        });
    }

    private string basePageUrl = "Prefab/Pages/InterfaceUI/";

    /// <summary>
    /// Destroys cached pages, skipping any already gone, then pops and destroys every active page,
    /// so neither collection keeps anything once this manager is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var pageRef in unactivePageDict)
        {
            if (pageRef.Value != null)
            {
                Destroy(pageRef.Value);
            }
        }

        while (activePageStack.Count != 0)
        {
            Destroy(activePageStack.Pop().Value);
        }
        unactivePageDict.Clear();
    }

    /// <summary>
    /// Hidden but reusable pages keyed by id and parented under unactivePageParent. ShowPage takes
    /// entries out and the non-destroying hides put them back.
    /// </summary>
    public Dictionary<string,GameObject> unactivePageDict = new Dictionary<string, GameObject>();
}
