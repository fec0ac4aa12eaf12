/*
 * A theater board that parents tool items to itself and snaps each one to the slot matching its
 * tool type.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class TheaterToolBoard : TheaterMoveObject
{
    public List<Transform> itemPosTransforms;
    public async UniTask PutItem(TheaterToolItem item)
    {
        item.transform.SetParent(transform);
        // The toolType enum value indexes itemPosTransforms, so the list order must follow the
        // enum order.
        var itemPos = itemPosTransforms[(int)item.toolType].position;
        // A zero-duration move places the item at once; drag and click are re-enabled afterwards.
        await item.transform.DOMove(itemPos,0).SetEase(Ease.Linear);
        canDrag = true;
        canClick = true;
    }
}
