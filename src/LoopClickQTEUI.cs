/*
 * Runs a mash-to-fill QTE where A and D, or the bumpers, must be pressed alternately. Show resets
 * the state and enables the matching item and then this object, whose OnEnable registers the input
 * layer. Each correct press raises targetProgress. Update lets it decay after a pause, eases
 * curProgress toward it and reports curProgress. The QTE ends with the success callback at 100, or
 * with the timeout callback once totalTime passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopClickQTEUI : MonoBehaviour
{
      public List<LoopClickQTEItem> qteItemList;
      private LoopClickQTEItem curQTEItem;

      private float timer;
      private float totalTime;
      
      private List<KeyCode> keyCodeList;
      private int curKeyIndex;
      private float targetProgress;
      private float reduceTimer;
      private float curProgress;

      private Util.NoneParamFunction QTESuccessCallBack;
      private Util.FloatParamFunction QTEUpdateCallBack;
      private Util.NoneParamFunction timeoutCallback;

      private float difficulty;

      private KeystrokeLayer layer;
      private void OnEnable()
      {
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
            layer.RegisterKey(KeyCode.A, () => Click(KeyCode.A));
            layer.RegisterKey(KeyCode.D, () => Click(KeyCode.D));
            layer.RegisterHandle(InControl.InputControlType.LeftBumper, null, (inputControl) =>
            {
                  Click(KeyCode.A);
            });
            layer.RegisterHandle(InControl.InputControlType.RightBumper, null, (inputControl) =>
            {
                  Click(KeyCode.D);
            });
      }

      /// <summary>
      /// A key other than the one expected next is ignored, so pressing the same key twice gives no
      /// progress.
      /// </summary>
      private void Click(KeyCode keyCode)
      {
            if (keyCodeList[curKeyIndex] == keyCode)
            {
                  UpdateKey();
                  reduceTimer = 0f;
                  // The gain shrinks as progress rises: with difficulty 1.4, a press at 0 adds
                  // 11.4 and a press at 50 adds 6.4.
                  targetProgress += (difficulty + 10 * (1 - targetProgress / 100));
                  if (targetProgress >= 100)
                  {
                        Hide();
                        QTESuccessCallBack?.Invoke();
                  }
            }
      }

      private void Awake()
      {
            keyCodeList = new List<KeyCode>();
            keyCodeList.Add(KeyCode.A);
            keyCodeList.Add(KeyCode.D);
      }

      public void Show(float difficulty, float totalTime, Util.NoneParamFunction successCallback, Util.FloatParamFunction updateCallBack = null, Util.NoneParamFunction timeoutCallback = null, 
            ClickQTEType type = ClickQTEType.Normal)
      {
            this.difficulty = difficulty;
            this.totalTime = totalTime;
            curProgress = 0;
            curKeyIndex = 0;
            reduceTimer = 0;
            targetProgress = 0;
            timer = 0;
            QTESuccessCallBack = successCallback;
            QTEUpdateCallBack = updateCallBack;
            this.timeoutCallback = timeoutCallback;

            // If several items match the type, the last one wins; items of other types are not
            // deactivated here.
            foreach (var item in qteItemList)
            {
                  if (item.type == type)
                  {
                        curQTEItem = item;
                        curQTEItem.gameObject.SetActiveFast(true);
                  }
            }
            gameObject.SetActiveFast(true);
            
            curQTEItem.UpdateKey(curKeyIndex);
      }

      public void Hide()
      {
            gameObject.SetActiveFast(false);
      }

      public void UpdateKey()
      {
            // Wraps by the item's keyGroup child count, so with two children the index alternates
            // 0 and 1.
            curKeyIndex = (curKeyIndex + 1) % curQTEItem.keyGroup.childCount;

            curQTEItem.UpdateKey(curKeyIndex);
      }

      public void UpdateProgressBar(float progress)
      {
            curQTEItem.progressBarMask.sizeDelta = new Vector2(curQTEItem.progressBarFill.rect.width * progress, curQTEItem.progressBarFill.rect.height);
      }
      
      private void Update()
      {
            // The timer counts up in scaled time. Reaching totalTime calls the timeout callback
            // and deactivates the object without calling the success callback.
            timer += Time.deltaTime;
            if (timer >= totalTime)
            {
                        timeoutCallback?.Invoke();
                        gameObject.SetActiveFast(false);
                        return;
                  
            }

            if (targetProgress < 100)
            {
                  reduceTimer += Time.deltaTime;
                  // Decay starts only after 0.2 seconds without a correct press, then lowers the
                  // target by 15 per second, never below 0.
                  if (reduceTimer >= 0.2f)
                  {
                        targetProgress -= Time.deltaTime * 15f;
                        targetProgress = Mathf.Max(0, targetProgress);
                  }
            
                  // curProgress moves toward the target at 15 per second and stays within 0 to
                  // 100. This is the value passed to the update callback, while the bar below
                  // shows targetProgress.
                  curProgress += (curProgress <= targetProgress ? 1 : -1) * Time.deltaTime * 15f;
                  curProgress = Mathf.Max(0, Mathf.Min(100, curProgress));
                  QTEUpdateCallBack?.Invoke(curProgress);
            }
            
            
            UpdateProgressBar(Mathf.Min(100, targetProgress) / 100);
      }

      private void OnDisable()
      {
            QA.keystrokeMan.RemoveLayer(layer);
      }
}
