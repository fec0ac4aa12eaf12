/*
 * Runs an untangling puzzle: pooled node and line objects are laid out for one of four named
 * tapes, and the player moves nodes until no two lines cross. On enable it registers gamepad or
 * keyboard handlers once the base UI layer exists, then calls Show with a layout picked from the
 * current section and scene. Input changes selectNode and the per-frame offsets nodeAddValueX/Y,
 * which Update applies to the selected node. Each call to CheckCross tests every line pair. Once
 * none cross, a tip's callback starts PlayTape, which animates a tape recorder, plays the tape's
 * dialog and then calls FinishPlay to close the page.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TapeTangle : MonoBehaviour
{
    /// <summary>
    /// Set to true by Show and to false by CheckCross once the puzzle is solved.
    /// </summary>
    [HideInInspector]
    public bool canClick = true;

    /// <summary>
    /// Pool of children with TapeTangleNode. It must hold at least six, the largest layout. AddNode
    /// adds nothing once every child is active.
    /// </summary>
    public Transform nodeGroup;
    /// <summary>
    /// Pool of TapeTangleLine children. A layout uses its edge count plus two default lines, so WY
    /// needs 9 + 2 = 11.
    /// </summary>
    public Transform lineGroup;
    /// <summary>
    /// Anchor that AddDefaultLine joins to the first node; endNodeTrans is joined to the last node.
    /// </summary>
    public Transform startNodeTrans;
    public Transform endNodeTrans;

    public RectTransform rangeRectTrans;

    [Header("播放磁带")]
    public GameObject tapeOutside;
    public GameObject tapeRecorder;
    public GameObject tapeInside;
    public GameObject rightHole;
    public GameObject leftHole;
    public GameObject coverClose;
    public GameObject coverOpen;
    public GameObject switchOff;
    public GameObject switchOn;
    public Transform tapePositionUp;
    public Transform tapePositionDown;
    [Header("磁带图片")]
    public Sprite ZJJTapeSprite;
    public Sprite ZCYTapeSprite;
    public Sprite ZYPTapeSprite;
    public Sprite WYTapeSprite;

    /// <summary>
    /// Set by Show. It picks the layout there and the branches in PlayTape and FinishPlay.
    /// </summary>
    string tapeName;
    Sprite tapeSprite;
    /// <summary>
    /// Dialog id passed to AsyncShowDialog while the tape plays.
    /// </summary>
    int tapeSound;



    /// <summary>
    /// Ordered by AddNode calls, so AddLine indices point into this list. It is also the order in
    /// which input cycles the selection.
    /// </summary>
    List<TapeTangleNode> nodeList;
    List<TapeTangleLine> lineList;
    private TapeTangleMidMsgInfo tapeTangleMidMsgInfo;

    /// <summary>
    /// Endless reel spins started in PlayTape and killed after the tape dialog ends.
    /// </summary>
    Tween leftHoleRotation;
    Tween rightHoleRotation;

    /// <summary>
    /// 快捷键的栈
    /// </summary>
    KeystrokeLayer layer;

    /// <summary>
    /// Show runs right away in OnEnable, while input registration waits for the predicate in the
    /// last argument. Handlers may therefore attach only after the layout is built.
    /// </summary>
    void OnEnable()
    {
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            // Exit stays off until the end of PlayTape, which turns it back on.
            QA.interfaceUIMan.SetExitState(false, layer);

            // Toggles a drag on the selected node: pointer down if it is not dragging, pointer up
            // if it is, both at the node's own position.
            layer.RegisterHandle(InControl.InputControlType.Action2,
            null, inputControl =>
            {
                if (selectNode == null)
                {
                    return;
                }

                if (selectNode.isDragging == false)
                {
                    var eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                    // Adding half the screen size turns a position measured from the UI centre
                    // into a pointer position measured from the screen corner.
                    eventData.position = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, selectNode.transform) + new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

                    // Moves the virtual cursor onto the node so the pointer event and the visible
                    // cursor agree.
                    QA.virtualMouseUI.SetPosition(selectNode.gameObject);

                    selectNode.OnPointerDown(eventData);
                }
                else
                {
                    var eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                    eventData.position = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, selectNode.transform) + new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

                    QA.virtualMouseUI.SetPosition(selectNode.gameObject);

                    selectNode.OnPointerUp(eventData);
                }
            });

            // The three callbacks act on positive input, negative input and release. Release
            // zeroes the offset so a dragged node stops.
            layer.RegisterAxis("Horizontal", () =>
            {
                if (selectNode == null)
                {
                    return;
                }

                // Skips input when the vertical axis is stronger, so a diagonal stick only acts on
                // one axis.
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }

                // While dragging, the horizontal axis moves the node instead of changing the
                // selection.
                if (selectNode.isDragging)
                {
                    nodeAddValueX = 4f;
                    return;
                }


                var nodeIndex = nodeList.IndexOf(selectNode);

                preNode = selectNode;

                // Wraps forward: with five nodes, index 4 goes to (4 + 1) % 5 = 0.
                selectNode = nodeList[(nodeIndex + 1) % nodeList.Count];

                // The selected node is shown at full scale and the one left behind drops to 0.8.
                preNode.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                selectNode.transform.localScale = Vector3.one;
            },
            () =>
            {
                if (selectNode == null)
                {
                    return;
                }

                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }

                if (selectNode.isDragging)
                {
                    nodeAddValueX = -4f;
                    return;
                }

                var nodeIndex = nodeList.IndexOf(selectNode);

                preNode = selectNode;

                // Adding Count before the modulo keeps the index non-negative: index 0 with five
                // nodes gives (0 - 1 + 5) % 5 = 4.
                selectNode = nodeList[(nodeIndex - 1 + nodeList.Count) % nodeList.Count];

                preNode.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                selectNode.transform.localScale = Vector3.one;
            },
            () =>
            {
                nodeAddValueX = 0f;
            });

            // Mirrors the horizontal handler. Up and down also step through list order, not by
            // screen position.
            layer.RegisterAxis("Vertical", () =>
            {
                if (selectNode == null)
                {
                    return;
                }

                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }

                if (selectNode.isDragging)
                {
                    nodeAddValueY = 4f;
                    return;
                }

                var nodeIndex = nodeList.IndexOf(selectNode);

                preNode = selectNode;

                selectNode = nodeList[(nodeIndex + 1) % nodeList.Count];
                selectNode.transform.localScale = Vector3.one;
                preNode.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            },
             () =>
            {
                if (selectNode == null)
                {
                    return;
                }

                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }

                if (selectNode.isDragging)
                {
                    nodeAddValueY = -4f;
                    return;
                }

                var nodeIndex = nodeList.IndexOf(selectNode);

                preNode = selectNode;

                selectNode = nodeList[(nodeIndex - 1 + nodeList.Count) % nodeList.Count];
                selectNode.transform.localScale = Vector3.one;
                preNode.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            },
            () =>
            {
                nodeAddValueY = 0f;
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);

        // Shared state that holds the first-start and first-finish flags used to pick tips.
        tapeTangleMidMsgInfo = DataUtil.GetMidMsgInfo<TapeTangleMidMsgInfo>("tapeTangle");

        // The layout depends on both the section and the active scene name. If no branch matches,
        // Show is not called.
        if (GameController.manager.envInfo.curSection == 200011 && SceneManager.GetActiveScene().name == "207")
        {
            Show("ZCY");
        }
        else if (GameController.manager.envInfo.curSection == 200011 && SceneManager.GetActiveScene().name == "209")
        {
            Show("ZJJ");
        }
        else if (GameController.manager.envInfo.curSection == 200012)
        {
            Show("ZYP");
        }
        else if (GameController.manager.envInfo.curSection == 200013)
        {
            Show("WY");
        }
    }

    TapeTangleNode selectNode;
    TapeTangleNode preNode;
    float nodeAddValueX;
    float nodeAddValueY;
    /// <summary>
    /// Moves the selected node by the current offset every frame. At 4 units per frame and 60 fps,
    /// that is 240 units per second.
    /// </summary>
    void Update()
    {
        if (selectNode != null)
        {
            selectNode.SetPosition(selectNode.transform.localPosition + new Vector3(nodeAddValueX, nodeAddValueY, 0));
        }
    }

    /// <summary>
    /// Rebuilds the puzzle from scratch: new lists, all pooled objects turned off, then the nodes
    /// and lines for the named tape.
    /// </summary>
    public void Show(string name)
    {
        // The first start shows a different tip and clears the flag so later starts use the other
        // one.
        if (tapeTangleMidMsgInfo.isFirstStart)
        {
            tapeTangleMidMsgInfo.isFirstStart = false;
            QA.dialogUI.ShowTip("100003_common_71");
        }
        else
        {
            QA.dialogUI.ShowTip("100003_common_72");
        }

        tapeName = name;
        // Restores full opacity, because PlayTape fades this canvas group to zero.
        GetComponent<CanvasGroup>().alpha = 1f;
        tapeOutside.SetActiveFast(false);
        tapeRecorder.SetActiveFast(false);
        canClick = true;
        nodeList = new List<TapeTangleNode>();
        lineList = new List<TapeTangleLine>();
        // Turning every pooled child off makes AddNode and AddLine fill from the first child
        // again.
        for (var i = 0; i < nodeGroup.childCount; i++)
        {
            nodeGroup.GetChild(i).gameObject.SetActiveFast(false);
        }

        for (var i = 0; i < lineGroup.childCount; i++)
        {
            lineGroup.GetChild(i).gameObject.SetActiveFast(false);
        }

        switch (tapeName)
        {
            case "ZJJ":
                tapeSprite = ZJJTapeSprite;
                tapeSound = 500323;
                // Positions are anchoredPosition values relative to the node's anchors.
                AddNode(new Vector3(313, 363));
                AddNode(new Vector3(577, 191));
                AddNode(new Vector3(548, 581));
                AddNode(new Vector3(852, 337));
                // Line indices are positions in nodeList, so these calls must come after every
                // AddNode for the layout.
                AddLine(0, 1);
                AddLine(0, 2);
                AddLine(0, 3);
                AddLine(1, 2);
                AddLine(1, 3);
                AddLine(2, 3);
                // Called last because it needs the first and last entries of the finished
                // nodeList.
                AddDefaultLine();
                break;
            case "ZCY":
                tapeSprite = ZCYTapeSprite;
                tapeSound = 500324;
                AddNode(new Vector3(392, 557));
                AddNode(new Vector3(262, 306));
                AddNode(new Vector3(577, 191));
                AddNode(new Vector3(909, 355));
                AddNode(new Vector3(711, 618));
                AddLine(0, 2);
                AddLine(0, 3);
                AddLine(1, 3);
                AddLine(1, 4);
                AddLine(2, 4);
                AddDefaultLine();
                break;
            case "ZYP":
                tapeSprite = ZYPTapeSprite;
                tapeSound = 500344;
                AddNode(new Vector3(259, 263));
                AddNode(new Vector3(267, 461));
                AddNode(new Vector3(484, 607));
                AddNode(new Vector3(563, 158));
                AddNode(new Vector3(964, 284));
                AddNode(new Vector3(820, 476));
                AddLine(0, 2);
                AddLine(0, 4);
                AddLine(1, 4);
                AddLine(1, 5);
                AddLine(2, 3);
                AddLine(3, 5);
                AddDefaultLine();
                break;
            case "WY":
                tapeSprite = WYTapeSprite;
                tapeSound = 500408;
                AddNode(new Vector3(259, 263));
                AddNode(new Vector3(267, 461));
                AddNode(new Vector3(484, 607));
                AddNode(new Vector3(563, 158));
                AddNode(new Vector3(964, 284));
                AddNode(new Vector3(820, 476));
                AddLine(0, 2);
                AddLine(0, 4);
                AddLine(0, 5);
                AddLine(1, 3);
                AddLine(1, 4);
                AddLine(1, 5);
                AddLine(2, 3);
                AddLine(2, 4);
                AddLine(3, 5);
                AddDefaultLine();
                break;
        }

        // Selects the first node. With an unknown name the list is empty and selectNode keeps its
        // old value.
        if (nodeList.Count > 0)
        {
            selectNode = nodeList[0];
        }

    }

    /// <summary>
    /// Activates the first inactive child in nodeGroup, adds its TapeTangleNode to nodeList and
    /// places it at the given position.
    /// </summary>
    void AddNode(Vector3 position)
    {
        for (var i = 0; i < nodeGroup.childCount; i++)
        {
            if (nodeGroup.GetChild(i).gameObject.activeSelf == false)
            {
                nodeGroup.GetChild(i).gameObject.SetActiveFast(true);
                nodeList.Add(nodeGroup.GetChild(i).GetComponent<TapeTangleNode>());

                nodeGroup.GetChild(i).GetComponent<RectTransform>().anchoredPosition = position;
                return;
            }
        }
    }

    /// <summary>
    /// Takes the next inactive line, records it and attaches it to the two nodes at the given
    /// nodeList indices.
    /// </summary>
    void AddLine(int nodeIndex1, int nodeIndex2)
    {
        for (var i = 0; i < lineGroup.childCount; i++)
        {
            if (lineGroup.GetChild(i).gameObject.activeSelf == false)
            {
                lineGroup.GetChild(i).gameObject.SetActiveFast(true);
                lineList.Add(lineGroup.GetChild(i).GetComponent<TapeTangleLine>());

                lineGroup.GetChild(i).GetComponent<TapeTangleLine>().SetNodeTrans(nodeList[nodeIndex1].transform, nodeList[nodeIndex2].transform);
                return;
            }
        }
    }

    /// <summary>
    /// Takes the next two inactive lines: the first joins startNodeTrans to node 0, the second
    /// joins endNodeTrans to the last node. Both count in CheckCross, so nodes must also be
    /// arranged so these lines do not cross others.
    /// </summary>
    void AddDefaultLine()
    {
        int count = 0;
        for (var i = 0; i < lineGroup.childCount; i++)
        {
            if (lineGroup.GetChild(i).gameObject.activeSelf == false)
            {
                lineGroup.GetChild(i).gameObject.SetActiveFast(true);
                lineList.Add(lineGroup.GetChild(i).GetComponent<TapeTangleLine>());

                if (count == 0)
                {
                    lineGroup.GetChild(i).GetComponent<TapeTangleLine>().SetNodeTrans(startNodeTrans, nodeList[0].transform);
                }
                else if (count == 1)
                {
                    lineGroup.GetChild(i).GetComponent<TapeTangleLine>().SetNodeTrans(endNodeTrans, nodeList[nodeList.Count - 1].transform);
                }

                count++;
                if (count >= 2)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Checks each unordered pair once, because j starts after i. Eleven lines give 55 pairs. The
    /// search stops at the first crossing found.
    /// </summary>
    public void CheckCross()
    {
        bool isCross = false;
        for (var i = 0; i < lineList.Count; i++)
        {
            for (var j = i + 1; j < lineList.Count; j++)
            {
                isCross = TapeTangleLine.IsCross(lineList[i], lineList[j]);
                if (isCross)
                {
                    // The inner break leaves only the inner loop; the check after it carries the
                    // stop outward.
                    break;
                }
            }
            if (isCross)
            {
                break;
            }
        }

        // No crossings means the puzzle is solved. Input is locked and the closing tip starts
        // PlayTape when its callback runs.
        if (isCross == false)
        {
            canClick = false;
            if (tapeTangleMidMsgInfo.isFirstFinish)
            {
                tapeTangleMidMsgInfo.isFirstFinish = false;
                QA.dialogUI.ShowTip("100003_common_73", () => { PlayTape(); });
            }
            else
            {
                QA.dialogUI.ShowTip("100003_common_74", () => { PlayTape(); });
            }
        }
    }

    /// <summary>
    /// Runs as async void, so each awaited step follows the last without the caller waiting. The
    /// order is: fade the puzzle out, show the recorder, insert the tape, close the cover, switch
    /// on, play the dialog, switch off, then finish.
    /// </summary>
    async void PlayTape()
    {
        // Only ZCY starts this looping effect, before the fade.
        if (tapeName == "ZCY")
        {
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/News outside the Children's Palace", true, 0.2f);
        }

        await GetComponent<CanvasGroup>().DOFade(0, 0.5f).AwaitForComplete();

        // Resets the recorder to open, switched off and empty before it fades in.
        tapeRecorder.SetActive(true);
        coverClose.SetActive(false);
        coverOpen.SetActive(true);
        switchOff.SetActive(true);
        switchOn.SetActive(false);
        tapeInside.SetActive(false);


        tapeRecorder.GetComponent<CanvasGroup>().alpha = 0;

        await tapeRecorder.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).AwaitForComplete();
        await UniTask.Delay(TimeSpan.FromSeconds(1));

        // The tape appears transparent at the upper point, fades in, then slides to the lower
        // point as if it were being inserted.
        tapeInside.SetActive(true);
        tapeInside.GetComponent<UnityEngine.UI.Image>().sprite = tapeSprite;
        tapeInside.transform.localPosition = tapePositionUp.localPosition;
        tapeInside.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

        await tapeInside.GetComponent<UnityEngine.UI.Image>().DOFade(1f, 0.5f).AwaitForComplete();
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Put in tape");
        await tapeInside.transform.DOLocalMove(tapePositionDown.localPosition, 1f).AwaitForComplete();


        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        coverClose.SetActive(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/closeTapeRecorder", false, 1f);
        coverOpen.SetActive(false);

        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        switchOff.SetActive(false);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Tape Start");
        switchOn.SetActive(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Tape Bottom Noise", true, 0.2f);
        // LocalAxisAdd adds -360 degrees each 3.8 s loop, so the reels keep spinning smoothly with
        // no jump at the loop restart.
        leftHoleRotation = leftHole.transform.DOLocalRotate(new Vector3(0, 0, -360f), 3.8f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        rightHoleRotation = rightHole.transform.DOLocalRotate(new Vector3(0, 0, -360f), 3.8f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        await UniTask.Delay(TimeSpan.FromSeconds(1));
        // Waits for the tape's dialog to finish before switching the recorder off.
        await GameController.manager.dialogUI.AsyncShowDialog(tapeSound);
        await UniTask.Delay(TimeSpan.FromSeconds(2));

        switchOff.SetActive(true);
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Tape Bottom Noise");
        switchOn.SetActive(false);
        leftHoleRotation.Kill();
        rightHoleRotation.Kill();

        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // Re-enables exit, which was turned off in OnEnable, before the page closes.
        QA.interfaceUIMan.SetExitState(true);
        FinishPlay();
    }


    /// <summary>
    /// Closes the puzzle page, named after the parent object. ZCY also adds a task, waits for the
    /// page to hide, plays an effect and shows a follow-up dialog in sequence.
    /// </summary>
    async void FinishPlay()
    {
        switch (tapeName)
        {
            case "ZJJ":
                QA.interfaceUIMan.HidePage(transform.parent.name);
                break;
            case "ZCY":
                QA.taskMan.AddTaskId(300536);

                await QA.interfaceUIMan.AsyncHidePage(transform.parent.name);

                await UniTask.Delay(System.TimeSpan.FromSeconds(0.3f));

                await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 1/chbfck", false, 1);

                await QA.dialogUI.AsyncShowDialog(500845);
                break;
            case "ZYP":
                QA.interfaceUIMan.HidePage(transform.parent.name);
                break;
            case "WY":
                QA.interfaceUIMan.HidePage(transform.parent.name);
                break;
        }
    }
}
