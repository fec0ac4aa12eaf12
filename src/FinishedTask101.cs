/*
 * Chooses which variant of two scene groups, found by name, is visible for the current section,
 * and collects each group's non-"Interaction" children into the public lists. The second collected
 * boat is hidden once task 300198 is done, whether it was already in the task list at Start or
 * finishes later through a message. Start subscribes first, then lays out the pepper wood and then
 * the boats.
 */
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishedTask101 : MonoBehaviour
{
    public List<GameObject> pepperWoodObjects;
    public List<GameObject> boatObjects;
    private EnvironmentInfo managerEnvInfo;

    private TinyMessageSubscriptionToken token;

    /// <summary>
    /// The position in this list drives the variant choice, not the section id itself. A section
    /// missing from the list gives position -1.
    /// </summary>
    private List<int> sectionList = new List<int> { 200001, 200002, 200004, 200005, 200006 };

    private void Start()
    {
        managerEnvInfo = GameController.manager.envInfo;
        RegisterTaskMsg();
        InitPepperWoodData();
        InitBoatData();
    }

    private void InitBoatData()
    {
        GameObject group = GameObject.Find("ZhuCY_ws_kong_chuanMo_DJ");
        int index = sectionList.IndexOf(managerEnvInfo.curSection);
        for (int i = 0; i < group.transform.childCount; ++i)
        {
            Transform child = group.transform.GetChild(i);
            if (child.gameObject.name == "Interaction")
            {
                continue;
            }
            boatObjects.Add(child.gameObject);
            // Checks use the raw child index i, which counts Interaction children too. Child 0 is
            // always shown. Child 1 is shown for positions below 4 (including -1), and child 5 for
            // position 4 (section 200006).
            if (i == 0)
            {
                child.gameObject.SetActiveFast(true);
            }
            else
            {
                if (index < 4)
                {
                    child.gameObject.SetActiveFast(i == 1);
                }
                else
                {
                    child.gameObject.SetActiveFast(i == 5);
                }
            }
        }
        if (managerEnvInfo.curTaskIdList.Contains(300198))
        {
            // boatObjects[1] is the second collected child, so the group needs at least two
            // non-"Interaction" children.
            boatObjects[1].SetActiveFast(false);
        }
    }

    private void InitPepperWoodData()
    {
        GameObject group = GameObject.Find("ZhuCY_ws_kong_huJiaoMu_DJ");
        int index = sectionList.IndexOf(managerEnvInfo.curSection);
        for (int i = 0; i < group.transform.childCount; ++i)
        {
            Transform child = group.transform.GetChild(i);
            if (child.gameObject.name == "Interaction")
            {
                continue;
            }
            // Hides every variant first, so the second pass starts from all-off.
            child.gameObject.SetActiveFast(false);
        }
        for (int i = 0; i < group.transform.childCount; ++i)
        {
            Transform child = group.transform.GetChild(i);
            if (child.gameObject.name == "Interaction")
            {
                continue;
            }
            pepperWoodObjects.Add(child.gameObject);
            // Unknown sections and positions 0–2 (200001, 200002, 200004) show child 0. Position 3
            // (200005) shows child 1, and position 4 (200006) shows child 2.
            if (index < 0)
            {
                // 默认
                child.gameObject.SetActiveFast(i == 0);
            }
            else if (index < 3)
            {
                child.gameObject.SetActiveFast(i == 0);
            }
            else if (index == 3)
            {
                child.gameObject.SetActiveFast(i == 1);
            }
            else if (index >= 4)
            {
                child.gameObject.SetActiveFast(i == 2);
            }
        }
    }

    private void RegisterTaskMsg()
    {
        // Lets the boat disappear without reloading when 300198 finishes during the scene.
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            int id = m.id;
            switch (id)
            {
                case 300198:
                    boatObjects[1].SetActiveFast(false);
                    break;
            }
        });
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
