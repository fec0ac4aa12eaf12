/*
 * Runs a fuse-box puzzle: wires are moved into slot objects, and the arrangement is checked after
 * each move. A close action puts a wire still held in wirePlace back into a slot, shows the door
 * again and closes the page. A static instance lets the door button reach this object, and the
 * wireMoving flag keeps a close from starting while a wire is still sliding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class ElectricBrake : MonoBehaviour
{
    public static ElectricBrake instance;
    public List<GameObject> wires;
    public Image door;
    public GameObject wirePlace;
    public bool wireMoving;
    public GameObject writeHandleSelectGroup;
    public GameObject doorHandleSelectGroup;
    public GameObject click2;
    private KeystrokeLayer layer;
    /// <summary>
    /// Later copies destroy themselves, so instance keeps pointing to the first object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    private void OnEnable()
    {
        // Once the base UI layer exists, Escape, the right mouse button and the gamepad Action2
        // button all route to CloseDoor.
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterKey(KeyCode.Escape, CloseDoor);
            layer.RegisterMouse(1, CloseDoor);
            layer.RegisterHandle(InControl.InputControlType.Action2, delegate (InControl.InputControl inputControl)
            {
                CloseDoor();
            }, null);
        }, delegate
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }
    /// <summary>
    /// Joins the name of the first child of each filled slot, in slot order, and skips slots
    /// without a child. Slots holding 1,2,3,4 give "1234" and pass; 2,1,3,4, or only three filled
    /// slots, fail.
    /// </summary>
    public bool GetAnswer()
    {
        //1-1, 2-2, 3-3, 4-4
        bool isRight = false;
        string str = "";
        for (int i = 0; i < wires.Count; i++)
        {
            if (wires[i].transform.childCount > 0)
            {
                str += wires[i].transform.GetChild(0).name;
            }
        }
        if (str == "1234")
        {
            isRight = true;
        }
        return isRight;
    }
    public async UniTask ChangeWireParent(GameObject child, Transform newParent)
    {
        wireMoving = true;
        // Keeping the world position on reparent leaves the wire where it was, and the one-second
        // move to local zero then slides it into the slot; the flag stays set until that tween
        // completes.
        child.transform.SetParent(newParent, true);
        await child.transform.DOLocalMove(Vector3.zero, 1f);
        wireMoving = false;
        if (GetAnswer())
        {
            QA.dialogUI.ShowTip("100004_common_267");
        }
    }
    private async void CloseDoor()
    {

        if (!wireMoving)
        {
            // A wire still left in wirePlace goes into the first empty slot before the door
            // closes.
            if (wirePlace.transform.childCount > 0)
            {
                for (int i = 0; i < wires.Count; i++)
                {
                    if (wires[i].transform.childCount <= 0)
                    {
                        await ChangeWireParent(wirePlace.transform.GetChild(0).gameObject, wires[i].transform);
                        break;
                    }
                }
            }

            door.gameObject.SetActiveFast(true);
            doorHandleSelectGroup.SetActiveFast(true);
            writeHandleSelectGroup.SetActiveFast(false);
            door.DOFade(1, 1);
            await GameObject.Find("DoorON").GetComponent<Image>().DOFade(0, 1);
            QA.interfaceUIMan.HidePage("ChapterThreeElectricBrake", null);
        }
    }
    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }
    public void OpenDoor()
    {
        doorHandleSelectGroup.SetActiveFast(false);
        writeHandleSelectGroup.SetActiveFast(true);
    }
    public void ChangeRedWirePlace()
    {
        click2.gameObject.SetActiveFast(true);
    }
}
