/*
 * On the player's first entry, moves them to ShipBackMovePos, waits for dialog 500671, then sets
 * the game controller's isRunning. Later entries return at once.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using System;

public class ShipBackEventTrigger : MonoBehaviour
{
    private bool isOnEnter = true;

    public async void OnTriggerEnter(Collider other)
    {
        if(PlayerControl.instance.gameObject == other.gameObject)
        {
            if(!isOnEnter)
            {
                return;
            }
            // The flag is cleared before the awaits, so re-entering during the move or dialog does
            // not start a second run.
            isOnEnter = false;
            await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ShipBackMovePos").transform.position,true);
            await QA.dialogUI.AsyncShowDialog(500671);
            GameController.manager.isRunning = true;
        }
    }
}
