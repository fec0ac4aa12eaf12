/*
 * Drives one piece of a drag-together paper puzzle in UI space. Dragging a piece moves it under
 * the pointer, clamped so its whole group's bounding box stays on the canvas. Dragging a follower
 * moves its root instead. On release, the root tries to snap onto neighbors listed in relativeObj
 * and merges groups, so one root holds the members in adsorbentObjGroup and each member points
 * back through parentObj. Followers copy the root's motion every Update by keeping a captured
 * offset. Once a root holds four members, it glides to initialPosition after 0.2 s and records
 * task 10536, while the shader values and background fade in near home.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PaperSplicing : BaseDrag
{
    private GameObject canvas;

    /// <summary>
    /// True once this follower has captured its offset from parentObj. Adsorbent resets it to false
    /// when the piece joins a new root, so Update recaptures the offset.
    /// </summary>
    public bool isMoveing = false;

    /// <summary>
    /// Set after the first OnDrag frame of a drag so the pointer offset is captured only once;
    /// EndDrag clears it.
    /// </summary>
    private bool isDraging = false;

    /// <summary>
    /// Offset from the pointer to the dragged object, captured on the first drag frame.
    /// </summary>
    private float xDistance;

    private float yDistance;

    /// <summary>
    /// Offset of this follower from its root, kept constant while the root moves.
    /// </summary>
    private float xPosxDistance;

    private float yPosxDistance;

    /// <summary>
    /// Home position: the distance to it gates the fade-in, and the success glide targets it.
    /// </summary>
    public Vector3 initialPosition;

    /// <summary>
    /// Distances from this piece's centre to the left, right, top and bottom edges of its group's
    /// bounding box, in that order. BoundaryCalculations fills them and DragRangeLimit reads them.
    /// </summary>
    public float[] combinationBoundaryDistance = new float[4];

    private float[] combinationBoundary = new float[4];

    /// <summary>
    /// Neighbors that can snap to this piece; relativePos[i] is the expected offset of
    /// relativeObj[i] when correctly joined, so both lists are indexed together.
    /// </summary>
    public List<GameObject> relativeObj;

    public List<Vector3> relativePos;

    /// <summary>
    /// Scratch reference to the neighbor being joined inside Adsorbent, set back to null after each
    /// match.
    /// </summary>
    public GameObject adsorbentObj;

    /// <summary>
    /// On a root, the pieces following it; emptied when this root is merged into another. A count
    /// of four starts the success sequence.
    /// </summary>
    public List<GameObject> adsorbentObjGroup;

    /// <summary>
    /// Root this piece follows, or null when the piece is itself a root.
    /// </summary>
    public GameObject parentObj;

    public GameObject bg;

    /// <summary>
    /// Its rect height raises the lower drag limit in DragRangeLimit.
    /// </summary>
    public GameObject boundary;

    /// <summary>
    /// Unscaled time when the complete group was first seen; the glide starts 0.2 s later.
    /// </summary>
    private float lastTime;

    private bool startTime = false;

    private RectTransform rectTransform;

    private Image image;

    public bool isPlayingSuccessTween = false;

    private bool isSuccess = false;

    private void Start()
    {
        // Pointer hits are ignored where the sprite's alpha is below 0.9, so transparent margins
        // don't catch drags.
        transform.GetComponent<Image>().alphaHitTestMinimumThreshold = 0.9f;

        // Starts with _Rate at 0 and _Alpha at 1; Update raises _Rate and lowers _Alpha as the
        // puzzle completes.
        transform.GetComponent<Image>().material.SetFloat("_Rate", 0f);
        transform.GetComponent<Image>().material.SetFloat("_Alpha", 1f);

        canvas = GameController.manager.uiCanvas.gameObject;

        rectTransform = transform.GetComponent<RectTransform>();

        image = transform.GetComponent<Image>();
    }

    private void OnEnable()
    {
        // If the puzzle was already solved, shows the finished background at full opacity and
        // hides this piece.
        if (QA.taskMan.HasTaskId(10536))
        {
            bg.SetActiveFast(true);

            bg.GetComponent<CanvasGroup>().alpha = 1f;

            this.gameObject.SetActiveFast(false);
        }
    }

    private void Update()
    {
        // Follower path: while the root is not gliding home, this piece stays at the root's
        // position plus the offset captured on the first frame after joining, with z held at -5.
        if (parentObj != null)
        {
            if (!parentObj.GetComponent<PaperSplicing>().isPlayingSuccessTween)
            {
                if (!isMoveing)
                {
                    xPosxDistance = rectTransform.localPosition.x - parentObj.transform.GetComponent<RectTransform>().localPosition.x;
                    yPosxDistance = rectTransform.localPosition.y - parentObj.transform.GetComponent<RectTransform>().localPosition.y;
                }

                rectTransform.localPosition = new Vector3(parentObj.transform.GetComponent<RectTransform>().localPosition.x + xPosxDistance, parentObj.transform.GetComponent<RectTransform>().localPosition.y + yPosxDistance, -5);

                isMoveing = true;
            }
        }

        float distance = Vector2.Distance(rectTransform.localPosition, initialPosition);

        // Only a piece holding four members raises _Rate toward 1 at factor 3 per unscaled second,
        // and only within 34 units of home. For example, from 0 with a 0.016 s frame, _Rate
        // becomes 0.048. It stops rising once above 0.95.
        if (adsorbentObjGroup.Count == 4)
        {
            if (image.material.GetFloat("_Rate") <= 0.95f)
            {
                if (distance < 34)
                {
                    image.material.SetFloat("_Rate", Mathf.Lerp(image.material.GetFloat("_Rate"), 1f, 3 * Time.unscaledDeltaTime));
                }
            }
        }

        // Past 0.95, _Alpha eases toward 0 at factor 4, again only near home.
        if (image.material.GetFloat("_Rate") > 0.95f)
        {
            if (distance < 34)
            {
                image.material.SetFloat("_Alpha", Mathf.Lerp(image.material.GetFloat("_Alpha"), 0f, 4f * Time.unscaledDeltaTime));
            }
        }

        // Past 0.9, the background is activated and its CanvasGroup alpha eases toward 1.
        if (image.material.GetFloat("_Rate") > 0.9f)
        {
            if (distance < 34)
            {
                bg.SetActive(true);

                bg.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(bg.GetComponent<CanvasGroup>().alpha, 1f, 3 * Time.unscaledDeltaTime);
            }
        }

        // Success sequence for a complete root. The first frame records the time and disables
        // exit. After 0.2 s, isPlayingSuccessTween is set, which blocks further dragging and stops
        // followers tracking the root.
        if (adsorbentObjGroup.Count == 4 && parentObj == null)
        {
            if (!startTime)
            {
                lastTime = Time.unscaledTime;

                startTime = true;

                QA.interfaceUIMan.SetExitState(false);
            }

            if (Time.unscaledTime - lastTime > 0.2f)
            {
                // The flag is set below, so the glide begins the frame after the 0.2 s mark.
                if (isPlayingSuccessTween)
                {
                    // Each frame closes a fraction 2.5 × deltaTime of the gap. Within 0.5 units,
                    // success is recorded once, exit is re-enabled and task 10536 is added.
                    rectTransform.localPosition = Vector3.Lerp(rectTransform.localPosition, initialPosition, 10f * 0.25f * Time.unscaledDeltaTime);

                    if (!isSuccess && Vector3.Distance(rectTransform.localPosition, initialPosition) < 0.5f)
                    {
                        isSuccess = true;

                        QA.interfaceUIMan.SetExitState(true);

                        QA.taskMan.AddTaskId(10536);
                    }
                }

                isPlayingSuccessTween = true;
            }
        }

        // Reparents members under this root every frame during the glide. Assigning
        // transform.parent keeps their world position, so from then on they travel with the root.
        if (isPlayingSuccessTween && parentObj == null)
        {
            foreach (GameObject obj in adsorbentObjGroup)
            {
                obj.transform.parent = this.transform;
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        EndDrag();
    }

    /// <summary>
    /// Ignored during the success glide. The group's root, which may not be this piece, runs
    /// Adsorbent. Then the drag offset flag is reset and this piece's edge distances are
    /// recomputed.
    /// </summary>
    public void EndDrag()
    {
        if (isPlayingSuccessTween)
        {
            return;
        }

        if (parentObj == null)
        {
            Adsorbent();
        }
        else
        {
            parentObj.GetComponent<PaperSplicing>().Adsorbent();
        }

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Zsinaln");

        isDraging = false;

        BoundaryCalculations(this.gameObject);
    }

    /// <summary>
    /// Clamps a root's proposed position so its group's bounding box stays inside the canvas, using
    /// the edge distances from BoundaryCalculations. With a 1920-wide canvas, left distance 100 and
    /// right distance 200, x is held within [-860, 760]. The lower y limit is lifted by the canvas
    /// height minus the boundary rect height. The upper y limit is 1080 minus the top distance
    /// minus half the canvas height.
    /// </summary>
    private Vector3 DragRangeLimit(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, combinationBoundaryDistance[0] - canvas.GetComponent<RectTransform>().rect.width / 2f, canvas.GetComponent<RectTransform>().rect.width - combinationBoundaryDistance[1] - canvas.GetComponent<RectTransform>().rect.width / 2f);

        pos.y = Mathf.Clamp(pos.y, combinationBoundaryDistance[3] + (canvas.GetComponent<RectTransform>().rect.height - boundary.GetComponent<RectTransform>().rect.height) - canvas.GetComponent<RectTransform>().rect.height / 2f, 1080f - combinationBoundaryDistance[2] - canvas.GetComponent<RectTransform>().rect.height / 2f);

        return pos;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (isPlayingSuccessTween)
        {
            return;
        }

        // Recomputes edge distances for this piece and, for a follower, for its root measured from
        // the root's own centre, because OnDrag clamps the root with the root's DragRangeLimit.
        BoundaryCalculations(this.gameObject);

        if (parentObj != null)
        {
            parentObj.GetComponent<PaperSplicing>().BoundaryCalculations(parentObj);
        }
    }

    /// <summary>
    /// Converts the pointer to canvas-centred UI units: the offset from screen centre (screen size
    /// halved in integers) is scaled by sizeDelta over screen size. With a 1920×1080 screen and
    /// canvas, a pointer at (1440, 270) gives (480, -270).
    /// </summary>
    public static Vector2 GetUIPos(GameObject go)
    {
        Vector2 sizeDelta = go.GetComponent<RectTransform>().sizeDelta;

        Vector2 mousePos = Util.GetMousePosition();

        Vector2 posInScreen;

        posInScreen.x = mousePos.x - UnityEngine.Screen.width / 2;

        posInScreen.y = mousePos.y - UnityEngine.Screen.height / 2;

        Vector2 posInUi;

        posInUi.x = posInScreen.x * (sizeDelta.x / Screen.width);
        posInUi.y = posInScreen.y * (sizeDelta.y / Screen.height);

        return posInUi;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (isPlayingSuccessTween)
        {
            return;
        }

        // A follower drags its root instead. The first frame stores the object-to-pointer offset
        // so the piece doesn't jump to the pointer. Later frames place it at the pointer plus that
        // offset, clamped, at z -5.
        if (parentObj != null)
        {
            if (!isDraging)
            {
                xDistance = parentObj.transform.GetComponent<RectTransform>().localPosition.x - GetUIPos(canvas).x;

                yDistance = parentObj.transform.GetComponent<RectTransform>().localPosition.y - GetUIPos(canvas).y;
            }

            parentObj.transform.GetComponent<RectTransform>().localPosition = parentObj.GetComponent<PaperSplicing>().DragRangeLimit(new Vector3(GetUIPos(canvas).x + xDistance, GetUIPos(canvas).y + yDistance, -5));
        }
        else
        {
            if (!isDraging)
            {
                xDistance = transform.GetComponent<RectTransform>().localPosition.x - GetUIPos(canvas).x;

                yDistance = transform.GetComponent<RectTransform>().localPosition.y - GetUIPos(canvas).y;
            }

            transform.GetComponent<RectTransform>().localPosition = DragRangeLimit(new Vector3(GetUIPos(canvas).x + xDistance, GetUIPos(canvas).y + yDistance, -5));
        }

        isDraging = true;
    }

    /// <summary>
    /// Adds pos's x and y to obj's localPosition and keeps pos.z, giving a position in obj's parent
    /// space.
    /// </summary>
    public Vector3 localPosToWorldPos(Vector3 pos, GameObject obj)
    {

        return new Vector3(obj.GetComponent<RectTransform>().localPosition.x + pos.x, obj.GetComponent<RectTransform>().localPosition.y + pos.y, pos.z);
    }

    /// <summary>
    /// Called on a root after a drag, checking only this piece's own neighbor list. A neighbor
    /// joins only if two conditions hold. Its position in this piece's local space must be within
    /// 30 units of relativePos[i]. Its rect must also overlap this piece or a member. The loop then
    /// finds the neighbor's entry pointing back here and snaps this piece to the neighbor's
    /// position plus that entry's offset.
    /// </summary>
    public void Adsorbent()
    {
        for (int i = 0; i < relativeObj.Count; i++)
        {
            if (Vector3.Distance(relativePos[i], transform.GetComponent<RectTransform>().InverseTransformPoint(relativeObj[i].transform.position)) < 30)
            {
                if (IsGroupUiOverlap(relativeObj[i]))
                {
                    adsorbentObj = relativeObj[i];

                    for (int j = 0; j < adsorbentObj.GetComponent<PaperSplicing>().relativeObj.Count; j++)
                    {

                        if (adsorbentObj.GetComponent<PaperSplicing>().relativeObj[j] == this.gameObject)
                        {
                            // Neighbor is a lone piece: it becomes a member following this root.
                            if (adsorbentObj.GetComponent<PaperSplicing>().parentObj == null && adsorbentObj.GetComponent<PaperSplicing>().adsorbentObjGroup.Count == 0)
                            {
                                Vector3 posFix = adsorbentObj.GetComponent<PaperSplicing>().relativePos[j];

                                transform.GetComponent<RectTransform>().localPosition = localPosToWorldPos(posFix, adsorbentObj);

                                if (!adsorbentObjGroup.Contains(adsorbentObj))
                                {
                                    adsorbentObjGroup.Add(adsorbentObj);
                                }

                                adsorbentObj.GetComponent<PaperSplicing>().parentObj = this.gameObject;
                            }
                            else if (adsorbentObj.GetComponent<PaperSplicing>().parentObj != null && adsorbentObj.GetComponent<PaperSplicing>().parentObj != this.gameObject && adsorbentObj.GetComponent<PaperSplicing>().adsorbentObjGroup.Count == 0)
                            {
                                // Neighbor follows another root. That root and all its members
                                // move under this root, and their isMoveing flags reset so Update
                                // recaptures offsets against the new root. The old root's list is
                                // then cleared.
                                Vector3 posFix = adsorbentObj.GetComponent<PaperSplicing>().relativePos[j];

                                this.GetComponent<RectTransform>().localPosition = localPosToWorldPos(posFix, adsorbentObj);

                                PaperSplicing temporaryClass = new PaperSplicing();

                                temporaryClass = adsorbentObj.GetComponent<PaperSplicing>().parentObj.GetComponent<PaperSplicing>();

                                temporaryClass.parentObj = this.gameObject;

                                if (!adsorbentObjGroup.Contains(adsorbentObj.GetComponent<PaperSplicing>().parentObj))
                                {
                                    adsorbentObjGroup.Add(adsorbentObj.GetComponent<PaperSplicing>().parentObj);
                                    temporaryClass.isMoveing = false;
                                }

                                foreach (GameObject obj in temporaryClass.adsorbentObjGroup)
                                {
                                    if (!adsorbentObjGroup.Contains(obj))
                                    {
                                        adsorbentObjGroup.Add(obj);
                                    }

                                    obj.GetComponent<PaperSplicing>().parentObj = this.gameObject;

                                    obj.GetComponent<PaperSplicing>().isMoveing = false;
                                }

                                temporaryClass.adsorbentObjGroup.Clear();
                            }
                            else if (adsorbentObj.GetComponent<PaperSplicing>().parentObj == null && adsorbentObj.GetComponent<PaperSplicing>().adsorbentObjGroup.Count != 0)
                            {
                                // Neighbor is a root with members: it and its members join this
                                // root the same way. A neighbor already following this root
                                // matches no branch.
                                Vector3 posFix = adsorbentObj.GetComponent<PaperSplicing>().relativePos[j];

                                this.GetComponent<RectTransform>().localPosition = localPosToWorldPos(posFix, adsorbentObj);

                                if (!adsorbentObjGroup.Contains(adsorbentObj))
                                {
                                    adsorbentObjGroup.Add(adsorbentObj);
                                }

                                adsorbentObj.GetComponent<PaperSplicing>().parentObj = this.gameObject;

                                foreach (GameObject obj in adsorbentObj.GetComponent<PaperSplicing>().adsorbentObjGroup)
                                {
                                    if (!adsorbentObjGroup.Contains(obj))
                                    {
                                        adsorbentObjGroup.Add(obj);
                                    }

                                    obj.GetComponent<PaperSplicing>().parentObj = this.gameObject;

                                    obj.GetComponent<PaperSplicing>().isMoveing = false;
                                }

                                adsorbentObj.GetComponent<PaperSplicing>().adsorbentObjGroup.Clear();
                            }
                        }
                    }

                    adsorbentObj = null;
                }
            }
        }
    }

    /// <summary>
    /// True when Obj overlaps this piece or any member, so a neighbor can snap by touching any part
    /// of the group.
    /// </summary>
    public bool IsGroupUiOverlap(GameObject Obj)
    {
        if (IsUiOverlap(this.gameObject, Obj))
        {
            return true;
        }

        foreach (GameObject obj in adsorbentObjGroup)
        {
            if (IsUiOverlap(obj, Obj))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Axis-aligned test from each localPosition plus or minus half the rect size, so pivots are
    /// treated as centred and both objects must share a parent space. Touching edges count. For
    /// example, A spanning x [-50, 50] and B spanning [40, 140] overlap in x, because BMinX 40 lies
    /// inside A.
    /// </summary>
    public bool IsUiOverlap(GameObject A, GameObject B)
    {
        RectTransform rectA = A.GetComponent<RectTransform>();

        RectTransform rectB = B.GetComponent<RectTransform>();

        float AMinX = rectA.localPosition.x - rectA.rect.width / 2f;

        float AMaxX = rectA.localPosition.x + rectA.rect.width / 2f;

        float BMinX = rectB.localPosition.x - rectB.rect.width / 2f;

        float BMaxX = rectB.localPosition.x + rectB.rect.width / 2f;

        float AMinY = rectA.localPosition.y - rectA.rect.height / 2f;

        float AMaxY = rectA.localPosition.y + rectA.rect.height / 2f;

        float BMinY = rectB.localPosition.y - rectB.rect.height / 2f;

        float BMaxY = rectB.localPosition.y + rectB.rect.height / 2f;

        // The third clause covers B enclosing A on that axis; the first two cover either B edge
        // lying inside A.
        bool Xb = (BMinX >= AMinX && BMinX <= AMaxX) || (BMaxX >= AMinX && BMaxX <= AMaxX) || (BMinX <= AMinX && BMaxX >= AMaxX);

        bool Yb = (BMinY >= AMinY && BMinY <= AMaxY) || (BMaxY >= AMinY && BMaxY <= AMaxY) || (BMinY <= AMinY && BMaxY >= AMaxY);

        return Xb && Yb;
    }

    /// <summary>
    /// Collects the root of transborderObj's group plus its members and finds their bounding box.
    /// It then stores the distances to each box edge from this component's own position, not from
    /// transborderObj's. For example, a box minX of -300 with this piece at x -100 gives a left
    /// distance of 200.
    /// </summary>
    public void BoundaryCalculations(GameObject transborderObj)
    {
        List<GameObject> groupObjs;

        if (transborderObj.GetComponent<PaperSplicing>().parentObj == null)
        {
            groupObjs = AddObjToList(transborderObj.GetComponent<PaperSplicing>().adsorbentObjGroup, transborderObj);
        }
        else
        {
            groupObjs = AddObjToList(transborderObj.GetComponent<PaperSplicing>().parentObj.GetComponent<PaperSplicing>().adsorbentObjGroup, transborderObj.GetComponent<PaperSplicing>().parentObj);
        }

        // Sentinel starting values; the root is always in the list, so real bounds replace them.
        float maxX = -999999, maxY = -999999, minX = 999999, minY = 999999;

        foreach (GameObject obj in groupObjs)
        {
            RectTransform rect = obj.GetComponent<RectTransform>();

            if (rect.localPosition.x + rect.rect.width / 2f >= maxX)
            {
                maxX = rect.localPosition.x + rect.rect.width / 2f;
            }

            if (rect.localPosition.x - rect.rect.width / 2f <= minX)
            {
                minX = rect.localPosition.x - rect.rect.width / 2f;
            }

            if (rect.localPosition.y + rect.rect.height / 2f >= maxY)
            {
                maxY = rect.localPosition.y + rect.rect.height / 2f;
            }

            if (rect.localPosition.y - rect.rect.height / 2f <= minY)
            {
                minY = rect.localPosition.y - rect.rect.height / 2f;
            }
        }

        combinationBoundary[0] = maxX;

        combinationBoundary[1] = minX;

        combinationBoundary[2] = maxY;

        combinationBoundary[3] = minY;

        combinationBoundaryDistance[0] = Vector2.Distance(new Vector2(minX, 0), new Vector2(transform.GetComponent<RectTransform>().localPosition.x, 0));

        combinationBoundaryDistance[1] = Vector2.Distance(new Vector2(maxX, 0), new Vector2(transform.GetComponent<RectTransform>().localPosition.x, 0));

        combinationBoundaryDistance[2] = Vector2.Distance(new Vector2(0, maxY), new Vector2(0, transform.GetComponent<RectTransform>().localPosition.y));

        combinationBoundaryDistance[3] = Vector2.Distance(new Vector2(0, minY), new Vector2(0, transform.GetComponent<RectTransform>().localPosition.y));
    }

    /// <summary>
    /// Returns a new list with obj appended, leaving the root's own adsorbentObjGroup unchanged.
    /// </summary>
    public List<GameObject> AddObjToList(List<GameObject> objs, GameObject obj)
    {
        List<GameObject> temOld = new List<GameObject>(objs.ToArray());

        temOld.Add(obj);

        return temOld;
    }
}
