/*
 * Keyboard-driven scene script that stages a scripted sequence. Semicolon only jumps the projector
 * slideshow to index 5. Quote runs the player through two run points to a target, swaps the player
 * for the bei object, flies the main camera to a fixed spot and starts the projector. Because
 * Update is async void, each step after an await resumes on a later frame without blocking the
 * frame loop, and every Quote press starts its own independent sequence.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Dalnofen.Test.Video
{
    public class Video301 : MonoBehaviour
    {
        public Transform cameraPos;
        public Transform movePos;
        public GameObject bei;
        public ProjectorSim projectorSim;

        public Transform runPos0;
        public Transform runPos1;

        private async void Update()
        {
            if (Input.GetKeyDown(KeyCode.Semicolon))
            {
                Debug.Log("projectorSim.SetSlideshowIndex(5);");
                projectorSim.SetSlideshowIndex(5);
            }

            if (Input.GetKeyDown(KeyCode.Quote))
            {
                var mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
                var cameraControl = mainCamera.GetComponent<CameraControl>();
                bei.SetActiveFast(false);
                await PlayerControl.instance.AsyncMoveToPos(runPos0.position, true);
                PlayerControl.instance.isAnimPlaying = true;
                PlayerControl.instance.playerAnimControl.animationState.SetAnimation(0, "fushenpao", false);
                // Linear horizontal dash covering five times the configured horizontal run speed
                // in 2 s; for a speed of 4 that is 20 units, at 10 units per second.
                PlayerControl.instance.transform.DOMoveX(PlayerControl.instance.transform.position.x + GameController.manager.baseSetting.playerRunSpeedH*5f, 2f).SetEase(Ease.Linear);
                // The flag clears at 1.9 s, just before the 2 s dash tween ends.
                Util.DelayExecuteWithSecond(1.9f, () => { PlayerControl.instance.isAnimPlaying = false; });
                await PlayerControl.instance.AsyncMoveToPos(runPos1.position, true);
                await PlayerControl.instance.AsyncMoveToPos(movePos.position);
                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                PlayerControl.instance.Hide();
                await UniTask.Delay(TimeSpan.FromSeconds(0.15f));
                bei.SetActiveFast(true);
                await UniTask.Delay(TimeSpan.FromSeconds(0.7f));
                // Camera control is switched off first so it cannot move the camera while the
                // tween below runs.
                cameraControl.enabled = false;
                await mainCamera.transform.DOMove(cameraPos.transform.position, 1f).SetEase(Ease.Linear);
                await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
                projectorSim.SetSlideshowIndex(5);
                projectorSim.SetState(true,2,8);
            }
        }
    }
}
