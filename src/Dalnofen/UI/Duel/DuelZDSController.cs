/*
 * Moves a Spine-animated figure on the duel screen right toward targetPos each frame, sometimes
 * jumping ahead on a timer, and attacks once it is close enough. Init has to run before canMove is
 * set, because it fetches the animation state that Update reads. The duel stage sets the speed,
 * the jump interval and which animation set is used. Kill tweens the figure onto the target, and
 * one second later dex shows the end screen and sets up a reset.
 */
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.Duel
{
    public class DuelZDSController : MonoBehaviour
    {
        public DuelScreen duel;
        public Transform centerPos;
        public RectTransform startPos;
        public Transform targetPos;

        public Spine.AnimationState animationState;

        public bool isWalking;
        public bool canMove;
        public Transform zDSTrans;
        public Transform zDSMoveEndTrans;
        /// <summary>
        /// Serves both as the x step per frame in local units and as the Spine time scale, so
        /// faster movement also plays the walk faster.
        /// </summary>
        public float moveSpeed = 0.4f;
        public GameObject blackSmoke;
        public bool isKill;

        private float targetDistance;
        /// <summary>
        /// Kill fires once the target is less than 150 units ahead; a jump needs more than 150 +
        /// 100 = 250 units.
        /// </summary>
        private float killDistance = 150f;
        /// <summary>
        /// Counts down in seconds; a flashDuration of zero or less turns jumping off.
        /// </summary>
        private float flashTimer = -1f;
        private float flashDuration = -1f;
        private float flashDistance = 100f;

        public void Init()
        {
            isKill = false;
            blackSmoke.SetActiveFast(true);

            animationState = GetComponent<SkeletonGraphic>().AnimationState;
            moveSpeed = 0.4f;
            animationState.TimeScale = moveSpeed;
            // Stages 0 and 1 set -1 and stage 2 sets 0, so only stage 3 jumps, every 2 seconds;
            // any other stage keeps the previous flashDuration.
            if (duel.stage == 0) flashDuration = -1;
            if (duel.stage == 1)
            {
                flashDuration = -1;
                moveSpeed = 0.70000005f;
                duel.zdsMoveSpeed = moveSpeed;
            }
            if (duel.stage == 2)
            {
                moveSpeed = 0.70000005f;
                duel.zdsMoveSpeed = moveSpeed;
                flashDuration = 0;
            }
            if (duel.stage == 3)
            {
                moveSpeed = 0.70000005f;
                duel.zdsMoveSpeed = moveSpeed;
                flashDuration = 2f;
            }

            flashTimer = flashDuration;
            isWalking = true;
        }

        private void Update()
        {
            // 手動で移動を制御するフラグ
            if (!canMove) return;

            if (!isWalking)
            {
                // Swaps walk for the stage's idle only on the first idle frame, so the looping
                // idle is not restarted every frame.
                if (animationState.Tracks.Items[0].Animation.Name == "walk" || animationState.Tracks.Items[0].Animation.Name == "kbp-walk")
                {
                    string name = duel.stage == 3 ? "kbp-idle" : "idle-Wig";
                    animationState.SetAnimation(0, name, true);
                }
                return;
            }
            // 歩きのアニメを再生
            // すでにアニメーションが適応された状態でもう一度アニメーションを適応しようとすると、
            // バグの原因になるため、歩きでない時のみアニメーションを適応する
            if (animationState.Tracks.Items[0].Animation.Name != "walk" && animationState.Tracks.Items[0].Animation.Name != "kbp-walk")
            {
                string name = duel.stage == 3 ? "kbp-walk" : "walk";
                animationState.SetAnimation(0, name, true);
            }

            // A zero-duration tween moves at once; the step is per frame, so at 60 fps and speed
            // 0.7 the figure covers about 42 units per second.
            transform.DOLocalMoveX(transform.localPosition.x + moveSpeed, 0f);

            targetDistance = targetPos.localPosition.x - transform.localPosition.x;

            flashTimer -= Time.deltaTime;
            // Example: in stage 3 with the target 400 units ahead and the timer below zero, the
            // figure jumps 180 units and the timer restarts at 2 seconds.
            if (targetDistance > (killDistance + flashDistance) && flashTimer < 0 && flashDuration > 0)
            {
                // 瞬間移動
                transform.DOLocalMoveX(transform.localPosition.x + 180f, 0f);
                flashTimer = flashDuration;
            }
            if (targetDistance < killDistance)
            {
                // 殺害
                Kill();
            }
            animationState.TimeScale = moveSpeed;
        }

        private async void Kill()
        {
            // Does nothing while the duel is already finishing, so no sounds, attack or end
            // screen.
            if (duel.isFinishing) return;
            isKill = true;
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Knife out of sheath1");
            SoundManager.instance.PlayEffect("Music/5 Background/Horro45");
            string name = duel.stage == 3 ? "kbp-attack" : "attack";
            animationState.SetAnimation(0, name, false);

            // Waits for the 0.4 second linear slide onto the target's x before stopping the walk.
            await transform.DOLocalMoveX(targetPos.localPosition.x, 0.4f).SetEase(Ease.Linear);

            isWalking = false;
            animationState.TimeScale = moveSpeed;
            Util.DelayExecuteWithSecond(1f, () => { dex(); });
        }

        private void dex()
        {
            string name = duel.stage == 3 ? "kbp-idle" : "idle-Wig";
            animationState.SetAnimation(0, name, true);

            // The action handed to the end screen hides it, resets the duel and puts the figure
            // back at startPos.
            GameController.manager.gameEndUI.SetContent(
                () =>
                {
                    GameController.manager.gameEndUI.Hide();
                    duel.ResetGame();
                    GetComponent<RectTransform>().anchoredPosition = startPos.localPosition;
                    duel.blackParticle.SetActiveFast(true);
                }
                );
            blackSmoke.SetActiveFast(false);
            GameController.manager.gameEndUI.Show();
        }
    }

}
