/*
 * Runs the base click feedback, then hides the ship model and records its hidden state under a
 * fixed key.
 */
using UnityEngine;

/// <summary>
/// 3场景中，船模型点击反馈
/// </summary>
public class CollectShipModel : ClickableObject {
    public GameObject shipModel;

    public override void PointerClickDetailOperation()
    {
        // 点击时 执行操作 物体反馈、某些任务执行
        base.PointerClickDetailOperation();
        shipModel.SetActiveFast(false);
        GameController.manager.envInfo.RegisterModelState("ZcyShipModel", false);
    }
}
