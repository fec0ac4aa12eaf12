/*
 * Keeps at most one instance of each NormalUIType page prefab under this object, creating it on
 * first show and reusing it afterwards. Hiding a page leaves it in pagesDict. Destroying it
 * removes it, so the next ShowPage instantiates it again. The single hide and destroy calls can
 * also publish a message on GameController.manager.messageHub.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalUIManager : MonoBehaviour
{
    public Dictionary<NormalUIType, BaseNormalUI> pagesDict = new Dictionary<NormalUIType, BaseNormalUI>();

    private string basePageUrl = "Prefab/Pages/NormalUI/";

    public void ShowPage(NormalUIType type, Dictionary<string, string> dict = null, bool closeOther = false)
    {
        // closeOther hides every cached page, including the requested one, which is then shown
        // again below.
        if (closeOther)
        {
            foreach (var item in pagesDict)
            {
                item.Value.Hide();
            }
        }
        if (!pagesDict.ContainsKey(type))
        {
            // The prefab path is the base folder plus the enum member's name, so a member X loads
            // "Prefab/Pages/NormalUI/X".
            string url = basePageUrl + type;
            BaseNormalUI normalUI = GameObject.Instantiate(QA.resourceMan.GetResource<BaseNormalUI>(url));
            // Passing false keeps the prefab's local layout under this parent instead of
            // preserving its world position.
            normalUI.transform.SetParent(this.transform, false);
            pagesDict[type] = normalUI;
        }
        pagesDict[type].Show(dict);
        // Moving the page to the last sibling draws it above the other pages under this object.
        pagesDict[type].transform.SetAsLastSibling();
    }

    public void ShowPage(NormalUIType type, int index)
    {
    }

    public void HidePage(NormalUIType type, TinyMessenger.ITinyMessage message = null)
    {
        if (!pagesDict.ContainsKey(type))
        {
            Debug.LogError("not exist page");
            return;
        }
        pagesDict[type].Hide();
        // The message is published only after the page has been hidden.
        if (message != null)
        {
            GameController.manager.messageHub.Publish(message);
        }
    }

    public void HideAllPage()
    {
        foreach (var item in pagesDict)
        {
            HidePage(item.Key);
        }
    }

    public BaseNormalUI GetPage(NormalUIType type)
    {
        if (pagesDict.ContainsKey(type))
        {
            return pagesDict[type];
        }
        return null;
    }

    public void DestoryPage(NormalUIType type, TinyMessenger.ITinyMessage message = null)
    {
        if (!pagesDict.ContainsKey(type))
        {
            Debug.LogError("not exist page");
            return;
        }
        // Here the message goes out before the page is destroyed, while the page still exists.
        if (message != null)
        {
            GameController.manager.messageHub.Publish(message);
        }
        GameObject.Destroy(pagesDict[type].gameObject);
        pagesDict.Remove(type);
    }

    public void DestroyAllPage()
    {
        foreach (var item in pagesDict)
        {
            GameObject.Destroy(item.Value.gameObject);
        }
        pagesDict.Clear();
    }

    private void OnDestroy()
    {
        foreach (var item in pagesDict)
        {
            if (item.Value != null)
            {
                GameObject.Destroy(item.Value);
            }
        }
        pagesDict.Clear();
    }
}
