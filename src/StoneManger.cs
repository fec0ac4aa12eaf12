/*
 * Keeps one shared instance that makes every listed stone fall without end. Each stone tweens down
 * to y -10 over a random 1.5–3.6 seconds. It then jumps to y 50 at the same x and z and falls
 * again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StoneManger : MonoBehaviour
{
    public static StoneManger instance;
    public List<GameObject> stoneList;
    private float targetTopY = 50f;
    private float targetBottomY = -10f;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy removes only this component, leaving the first one as instance.
            Destroy(this);
        }
    }

    public void StartStoneRain()
    {
        foreach (var item in stoneList)
        {
            StoneMoveCallBack(item);
        }
    }

    private void StoneMoveCallBack(GameObject moveStone)
    {
        // Each fall draws a new duration, so the stones stay out of step.
        float seconds = Random.Range(1.5f,3.6f);
        Vector3 stonePos = moveStone.transform.position;
        moveStone.transform.DOMove(new Vector3(stonePos.x, targetBottomY, stonePos.z), seconds, false).SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                // Later calls read the stone's position at y 50, so every fall after the first
                // starts from the top.
                moveStone.transform.position = new Vector3(stonePos.x, targetTopY, stonePos.z);
                StoneMoveCallBack(moveStone);
            });
    }
    
}
