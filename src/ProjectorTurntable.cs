/*
 * A dial that selects one of five snap positions on a projector. While it is dragged, Update
 * rotates it by the signed angle between the press vector and the current pointer vector. The
 * bumpers step it instead. On release or step it tweens to a snap angle from angleArr, stores that
 * index in the shared "projector" message info and passes it to the projector. The scene image
 * then moves by four units per degree. Dropping tools on it records task ids, marks the item used
 * and refreshes the slides.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using InControl;

public class ProjectorTurntable : ClickableUI
{
    public ProjectorConfirm projector;//放映机
    public GameObject sceneImage;//场景图片
    public GameObject consoleTips;//手柄模式提示

    /// <summary>
    /// isDragging makes Update follow the pointer; isRotating blocks new presses while a snap tween
    /// runs.
    /// </summary>
    private bool isDragging;
    private bool isRotating;

    /// <summary>
    /// Snap angles in degrees, in index order; that index is what SetIndex and noteMidMsgInfo.key
    /// hold.
    /// </summary>
    private float[] angleArr = { 144, -144, -72, 0, 72 };//0: 闪烁  1: 猫影子  2: 大脚印  3: 红月  4: 金太阳

    private Vector2 localCenterPosition;
    private Vector2 mouseVector;
    private float startAngle;
    
    /// <summary>
    /// Shared info loaded by key "projector". Its key holds the selected index, so the dial reopens
    /// where it was left.
    /// </summary>
    private CommonMidMsgInfo<int> noteMidMsgInfo;

    private int previousIndex;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        //initialization 
        isDragging = false;
        isRotating = false;

        noteMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<int>>("projector");

        // Restores rotation and image offset from the saved index; for example, index 2 gives -72
        // degrees and image x -288.
        this.transform.localEulerAngles = new Vector3(0, 0, angleArr[noteMidMsgInfo.key]);
        sceneImage.transform.localPosition = new Vector3(angleArr[noteMidMsgInfo.key] * 4, 0, 0);
        
        projector.ChangeSlidesState();
        
        Util.DelayExecuteByMono(this, () => {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.LeftBumper, null, (inputControl) => {
                EnterPrevious();
            });
            layer.RegisterHandle(InputControlType.RightBumper, null, (inputControl) => {
                EnterNext();
            });
        }, () => {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (isDragging || isRotating) return;

        base.OnPointerDown(eventData);
        isDragging = true;
        // Center and press position are taken in the same UI space, so their difference is a
        // direction from the dial center.
        localCenterPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
        mouseVector = Util.GetUIPos(GameController.manager.uiCanvas.gameObject) - localCenterPosition;
        // DeltaAngle maps the stored 0–360 euler z into -180..180, so 288 becomes -72 and matches
        // the range of angleArr.
        startAngle = Mathf.DeltaAngle(0f, this.transform.localEulerAngles.z);
        
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03", false);
    }
    
    public override async void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        isDragging = false;
        isRotating = true;

        // Euler z reads back as 0..360, so it is folded into -180..180 before the comparison. For
        // example, z 200 becomes -160, whose nearest snap is -144 at index 1.
        float z = transform.localEulerAngles.z;
        while(z > 180) z -= 360;
        while(z < -180) z += 360;
        int closeInd = 0;
        // Ties keep the earlier index, because only a strictly closer angle replaces closeInd.
        for(int i = 1; i < angleArr.Length; i++) {
            if(Mathf.Abs(z-angleArr[i]) < Mathf.Abs(z-angleArr[closeInd])) {
                closeInd = i;
            }
        }
        // The index, the saved key and the image move are applied only after the snap tween
        // completes.
        await transform.DOLocalRotate(new Vector3(0f, 0f, angleArr[closeInd]), 0.2f).SetEase(Ease.InCubic);
        
        projector.SetIndex(closeInd);
        isRotating = false;
        noteMidMsgInfo.key = closeInd;
        
        sceneImage.transform.localPosition = new Vector3(angleArr[closeInd] * 4, 0, 0);
        
        if (projector.GetCurSlideState(closeInd))
        {
            QA.dialogUI.ShowTip("100003_common_97");
        }
        
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
        
        QA.taskMan.AddTaskId(300613);
    }
    
    private async void EnterNext()
    {
        isRotating = true;
        // Steps forward with wrap-around: key 4 goes to 0.
        int index = (noteMidMsgInfo.key + 1) % angleArr.Length;

        await transform.DOLocalRotate(new Vector3(0f, 0f, angleArr[index]), 0.2f).SetEase(Ease.InCubic);
        
        projector.SetIndex(index);
        isRotating = false;
        noteMidMsgInfo.key = index;
        
        sceneImage.transform.localPosition = new Vector3(angleArr[index] * 4, 0, 0);
        
        if (projector.GetCurSlideState(index))
        {
            QA.dialogUI.ShowTip("100003_common_97");
        }
        
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
        isRotating = false;
    }
    
    private async void EnterPrevious()
    {
        isRotating = true;
        // Adding the length before the modulo keeps the result non-negative: key 0 goes to 4.
        int index = (noteMidMsgInfo.key - 1 + angleArr.Length) % angleArr.Length;

        await transform.DOLocalRotate(new Vector3(0f, 0f, angleArr[index]), 0.2f).SetEase(Ease.InCubic);
        
        projector.SetIndex(index);
        isRotating = false;
        noteMidMsgInfo.key = index;
        
        sceneImage.transform.localPosition = new Vector3(angleArr[index] * 4, 0, 0);
        
        if (projector.GetCurSlideState(index))
        {
            QA.dialogUI.ShowTip("100003_common_97");
        }
        
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
        isRotating = false;
    }

    void Update()
    {
        if (isDragging)
        {
            Vector2 mouseNewVector = Util.GetUIPos(GameController.manager.uiCanvas.gameObject) - localCenterPosition;

            // Vector2.Angle is unsigned (0–180), so the sign of the cross product's z picks the
            // direction. A positive z means a counter-clockwise turn and adds to the start angle.
            float currentAngle =
                (Vector3.Cross(mouseVector, mouseNewVector).z > 0)
                    ? startAngle + Vector2.Angle(mouseVector, mouseNewVector)
                    : startAngle - Vector2.Angle(mouseVector, mouseNewVector);

            this.transform.localEulerAngles = new Vector3(0, 0, currentAngle);
            
            // Same four-units-per-degree ratio the snap positions use, so the image tracks the
            // dial while it is dragged.
            float imagePos = currentAngle * 4;
            sceneImage.transform.localPosition = new Vector3(imagePos, 0, 0);
        }
        
        // Reapplied every frame, so a change of operating mode while the dial is open shows at
        // once.
        consoleTips.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        
        //TaskMan调用
        if (toolInfo.id == 1200079)//草药
        {
            QA.taskMan.AddTaskId(300616);
        }
        else if (toolInfo.id ==1200088)//邪教血幻灯片
        {
            QA.taskMan.AddTaskId(300617);
        }
        else if (toolInfo.id ==1200094)//猫的照片
        {
            QA.taskMan.AddTaskId(300621);
        }

        // toolInfo.id must be a key in toolInfoDict. The article is marked used in envInfo before
        // the projector rereads its slides.
        int articleId = QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId;
        GameController.manager.envInfo.HandleUsed(id,articleId, true);
        projector.UpdateSlides();

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/loadedTape", false, 1f, 0f, null);
    }

    private void OnDisable()
    {
        // On close, if task 113030 is recorded, a continuous UI camera shake and the stone rain
        // start.
        if (QA.taskMan.HasTaskId(113030))
        {
            GameController.manager.cameraEffect.PlayAlwaysShake(0.015f,0.015f,20, RalnoVik.CameraType.UI_CAMERA);
            StoneManger.instance.StartStoneRain();
        }
    }
}
