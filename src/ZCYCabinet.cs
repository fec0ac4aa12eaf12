/*
 * On every enable, cabinetDoor is hidden if task 300379 is already recorded and shown otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ZCYCabinet : MonoBehaviour
{
    public GameObject cabinetDoor;
    void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300379))
        {
            cabinetDoor.SetActiveFast(false);
        }
        else
        {
            cabinetDoor.SetActiveFast(true);
        }
    }
}
