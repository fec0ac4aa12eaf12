/*
 * Lets a controller drag torn paper pieces with a virtual cursor. In Console mode the cursor is
 * shown; an Action1 press picks the topmost piece under it, Update moves the held piece with the
 * cursor every frame, and the next press drops it through EndDrag. Presses are ignored while any
 * piece plays its success tween. Hand images follow the cursor, showing the grabbing hand only
 * while a piece is held in Console mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PaperConfig : MonoBehaviour
{
    public List<PaperSplicing> pieces;
    public Image normalHandImage;
    public Image selectHandImage;

    private PaperSplicing selectedPaper;
    private KeystrokeLayer layer;

    private void OnEnable()
    {
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            QA.virtualMouseUI.SetShowState(true);
            QA.virtualMouseUI.SetFadeState(0,0);
        }
        Util.DelayExecuteByMono(this, () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                layer.RegisterHandle(InControl.InputControlType.Action1, null, (inputControl) =>
                {
                    bool hasPlaying = false;
                    // Stops at the first piece playing its success tween; one is enough to ignore
                    // the press.
                    for (int i = 0; i < pieces.Count; i++)
                    {
                        if (pieces[i].isPlayingSuccessTween)
                        {
                            hasPlaying = pieces[i].isPlayingSuccessTween;
                            break;
                        }
                    }

                    if (hasPlaying) return;
                    
                    // Presses alternate: with nothing held the press grabs, with a piece held it
                    // drops.
                    if (selectedPaper == null)
                    {
                        // May stay null when no free piece is under the cursor, so the next press
                        // tries to grab again.
                        selectedPaper = GetPaper();
                    }
                    else
                    {
                        if (!selectedPaper.isPlayingSuccessTween)
                        {
                            selectedPaper.EndDrag();
                            selectedPaper = null;
                        }
                    }
                });
            },
            () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }

    private void Update()
    {
        if (selectedPaper != null)
        {
            // Local coordinates are copied directly from the cursor image, which treats both as
            // sharing one local space.
            selectedPaper.transform.localPosition = QA.virtualMouseUI.mouseImage.transform.localPosition;
        }
        selectHandImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && selectedPaper != null);
        normalHandImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && selectedPaper == null);
        normalHandImage.transform.localPosition = QA.virtualMouseUI.mouseImage.transform.localPosition;
        selectHandImage.transform.localPosition = QA.virtualMouseUI.mouseImage.transform.localPosition;
    }

    private PaperSplicing GetPaper()
    {
        var data = new PointerEventData(EventSystem.current);
        // The raycast uses the screen point from Util.GetMousePosition.
        data.position = Util.GetMousePosition();
        var resList = new List<RaycastResult>();
        // RaycastAll sorts hits nearest first, so the first match is the topmost piece.
        EventSystem.current.RaycastAll(data, resList);
        for (int i = 0; i < resList.Count; i++)
        {
            var res = resList.ElementAt(i);
            PaperSplicing paper = res.gameObject.GetComponent<PaperSplicing>();
            // Pieces already playing their success tween are skipped, so a piece below them can be
            // taken.
            if (paper != null && !paper.isPlayingSuccessTween)
            {
                return paper;
            }
        }

        return null;
    }

    private void OnDisable()
    {
        // Undoes OnEnable: removes the registered layer and hides the virtual cursor.
        QA.keystrokeMan.RemoveLayer(layer);
        QA.virtualMouseUI.SetShowState(false);
        QA.virtualMouseUI.SetFadeState(1,0);
    }
}
