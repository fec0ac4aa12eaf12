/*
 * Runs a one-shot key-sequence quick-time event when the player enters this trigger. Init builds a
 * random sequence of W/S/A/D keys and finds the child rock. The first player contact calls
 * StartQTE, which hands the sequence to ComboClickQTEUI, slows the game to a tenth of its speed
 * and starts the rock's drop. The UI then calls back Success, which restores time and plays a
 * faster run animation, or Fail. Fail restores time, slows the run and, once the rock is far
 * enough down, plays the knock-down and get-up animations before auto-running resumes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

public class ComboClickQTE : MonoBehaviour
{
      private List<KeyCode> keyCodeList;
      private bool isCompleted;
      /// <summary>
      /// Countdown handed to the UI. That timer uses scaled delta time, so at the 0.1 time scale
      /// set in StartQTE, 0.3 seconds lasts about 3 real seconds.
      /// </summary>
      private float totalTime = 0.3f;
      
      private ComboClickQTERock rock;

      /// <summary>
      /// Must run before the trigger fires, since StartQTE passes keyCodeList to the UI and reads
      /// rock. A keyCount of zero gives an empty list.
      /// </summary>
      public void Init(int keyCount)
      {
            keyCodeList = new List<KeyCode>();
            for (int i = 0; i < keyCount; i++)
            {
                  // Integer Random.Range excludes its upper bound, so typeId is 1 to 4 and every
                  // iteration adds one key.
                  int typeId = Random.Range(1, 5);
                  switch (typeId)
                  {
                        case 1:
                              keyCodeList.Add(KeyCode.W);
                              break;
                        case 2:
                              keyCodeList.Add(KeyCode.S);
                              break;
                        case 3:
                              keyCodeList.Add(KeyCode.A);
                              break;
                        case 4:
                              keyCodeList.Add(KeyCode.D);
                              break;
                  }
            }

            // May be null. Later code checks rock before each use, and Fail changes its timing
            // when there is none.
            rock = GetComponentInChildren<ComboClickQTERock>();
      }
      
      private void StartQTE()
      {
            // Set first so further trigger contacts during or after this QTE are ignored.
            isCompleted = true;
            GameController.manager.qteUI.comboClickQTEUI.Show(keyCodeList, totalTime,
                  // 输入成功
                  () => { Success(); },
                  // 输入失败
                  () => { Fail(); },
                  // 每点击一次
                  () =>
                  {
                        SoundManager.instance.PlayEffect("Music/0 Prologue/Handbell Ring 00");
                  });
            // Slows the whole game to a tenth, so the drop and the player move in slow motion
            // while keys are entered.
            Time.timeScale = 0.1f;

            if (rock != null)
            {
                  rock.StartDrop(1.2f);
                  
                  // 掉到地上出砰的一声
                  if (GetComponentInChildren<FTEM_DeadTime>(true) != null)
                  {
                        rock.tweener.OnComplete(()=>
                        {
                              SoundManager.instance.PlayEffect("Music/0 Prologue/SFXStonesExplosion00");
                              GetComponentInChildren<FTEM_DeadTime>(true).gameObject.SetActiveFast(true);
                              Util.Vibrate(1f, 0.5f);
                        });
                  }
            }
      }

      public void OnTriggerEnter(Collider other)
      {
            if (PlayerControl.instance.gameObject == other.gameObject && !isCompleted)
            {
                  StartQTE();
            }
      }

      private void Success()
      {
            GameController.manager.qteUI.comboClickQTEUI.Hide();
            Time.timeScale = 1f;
            PlayerControl.instance.isAnimPlaying = true;

            // Saved before scaling so the completion handler can restore the exact earlier speed.
            float normalRunSpeed = GameController.manager.baseSetting.playerRunSpeedH;
            
            float rate = 1.2f;
            PlayerControl.instance.SetAnimation("fushenpao", false);
            // Run speed and animation speed are both multiplied by 1.2 while fushenpao plays; e.g.
            // a speed of 10 becomes 12 until the animation's Complete event.
            GameController.manager.baseSetting.playerRunSpeedH *= rate;
            PlayerControl.instance.playerAnimControl.animationState.TimeScale = rate;

            // Subscribes to the track entry just created by SetAnimation, so the restore runs when
            // fushenpao finishes.
            PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0).Complete += 
                  (trackEntry) =>
                  {
                        GameController.manager.baseSetting.playerRunSpeedH = normalRunSpeed;
                        PlayerControl.instance.playerAnimControl.animationState.TimeScale = 1f;
                        PlayerControl.instance.isAnimPlaying = false;

                        if (rock != null)
                        {
                              rock.tweener.timeScale = 1f;
                        }
                  };
      }

      private void Fail()
      {
            SoundManager.instance.PlayEffect("Music/0 Prologue/SFXObjectBellSingle");
            Time.timeScale = 1f;
            float normalRunSpeed = GameController.manager.baseSetting.playerRunSpeedH;
            
            float rate = 0.5f;
            // With a rock present the player runs at half speed until the knock-down begins.
            if (rock != null)
            {
                  GameController.manager.baseSetting.playerRunSpeedH *= rate;
                  PlayerControl.instance.playerAnimControl.animationState.TimeScale = rate;
            }
            
            // DelayExecute receives the action and a condition that becomes true once the rock's
            // drop passes 80%, and is always true when there is no rock. The inner delay is 0
            // seconds with a rock and 0.2 seconds without one.
            Util.DelayExecute(() =>
            {
                  Util.DelayExecuteWithSecond(rock == null ? 0.2f : 0.0f, () =>
                  {
                        GameController.manager.baseSetting.playerRunSpeedH = normalRunSpeed;
                        PlayerControl.instance.playerAnimControl.animationState.TimeScale = 1f;
                        PlayerControl.instance.StopAutoMove();
                        //角色被石头砸到
                        PlayerControl.instance.isAnimPlaying = true;
                        PlayerControl.instance.SetAnimation("FallBack", false);
                        EventA8ChaseZDS.instance.isZCYFallDown = true;
                        // Chains FallBack and then FallBackAndGetUp through Complete on each new
                        // track entry. isZCYFallDown stays true until the get-up ends, and then
                        // auto-running to the right resumes.
                        PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0).Complete += (trackEntry) =>
                        {
                              PlayerControl.instance.SetAnimation("FallBackAndGetUp", false);
                              PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0).Complete += (trackEntry1) =>
                              {
                                    EventA8ChaseZDS.instance.isZCYFallDown = false;
                                    PlayerControl.instance.StartAutoMove(new Vector2(1, 0));
                                    PlayerControl.instance.isAnimPlaying = false;
                              };
                        };
                  }); }, () =>
            {
                  bool canPlay = true;
                  if (rock != null)
                  {
                        canPlay = rock.animPercent > 0.8f;
                  }

                  return canPlay;
            });
      }
}
