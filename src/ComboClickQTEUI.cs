/*
 * Displays a timed sequence of keys and checks presses against it in order. Show activates the
 * object, which makes OnEnable push a keystroke layer mapping W/A/S/D and four controller buttons
 * to Click; Show then fills keyGroup children with one item per key. Click advances on each
 * correct key and calls the success callback after the last one. A wrong key, or Update's
 * countdown reaching zero, calls the fail callback and hides the panel. Hiding deactivates the
 * object, and OnDisable removes the layer again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboClickQTEUI : MonoBehaviour
{
      public Transform keyGroup;
      public RectTransform timeBarMask;
      public RectTransform timeBarFill;

      private KeystrokeLayer layer;
      private int curIndex = 0;
      private List<KeyCode> keyCodeList;
      private bool canInput;
      
      private Util.NoneParamFunction clickCallback;
      private Util.NoneParamFunction successCallback;
      private Util.NoneParamFunction failCallback;

      private float totalTime = 0;
      private float timer = 0;

      private void OnEnable()
      {
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name ,false);
            layer.RegisterKey(KeyCode.S, () => Click(KeyCode.S));
            layer.RegisterKey(KeyCode.D, () => Click(KeyCode.D));
            layer.RegisterKey(KeyCode.A, () => Click(KeyCode.A));
            layer.RegisterKey(KeyCode.W, () => Click(KeyCode.W));
            // Controller buttons map Action1 to S, Action2 to D, Action3 to A and Action4 to W, so
            // a pad answers the same sequence.
            layer.RegisterHandle(InControl.InputControlType.Action1, null, (inputControl)=>
            {
                  Click(KeyCode.S);
            });
            layer.RegisterHandle(InControl.InputControlType.Action2, null, (inputControl) =>
            {
                  Click(KeyCode.D);
            });
            layer.RegisterHandle(InControl.InputControlType.Action3, null, (inputControl) =>
            {
                  Click(KeyCode.A);
            });
            layer.RegisterHandle(InControl.InputControlType.Action4, null, (inputControl) =>
            {
                  Click(KeyCode.W);
            });
      }

      private void Click(KeyCode keyCode)
      {
            // canInput is false before Show and after the result is decided, so presses after
            // success or failure are ignored.
            if (!canInput)
            {
                  return;
            }

            if (keyCodeList[curIndex] == keyCode)
            {
                  // The item's child index must match the key index, which Show ensures by filling
                  // children 0 to Count-1 in order.
                  SetKeyState(curIndex, true);
                  curIndex++;

                  clickCallback?.Invoke();
                  
                  // On success the panel stays visible; only the callback runs here.
                  if (curIndex >= keyCodeList.Count)
                  {
                        canInput = false;
                        successCallback?.Invoke();
                  }
            }
            else
            {
                  SetKeyState(curIndex, false);
                  failCallback?.Invoke();
                  canInput = false;
                  Hide();
            }
      }

      private void Update()
      {
            if (!canInput)
            {
                  return;
            }
            
            // Uses scaled delta time, so a slowed Time.timeScale stretches the real time allowed.
            timer -= Time.deltaTime;
            // Ratio of time left, clamped at 0; e.g. 0.15 left of 0.3 gives a half-width bar.
            UpdateTimeBar(Mathf.Max(0, timer) / totalTime);
            
            if (timer <= 0)
            {
                  failCallback?.Invoke();
                  canInput = false;
                  Hide();
            }
      }

      public void Show(List<KeyCode> keyCodeList, float totalTime, Util.NoneParamFunction successCallback, Util.NoneParamFunction failCallback, Util.NoneParamFunction clickCallback)
      {
            gameObject.SetActiveFast(true);
            curIndex = 0;
            canInput = true;
            this.successCallback = successCallback;
            this.failCallback = failCallback;
            this.clickCallback = clickCallback;
            this.keyCodeList = keyCodeList;
            this.totalTime = totalTime;
            timer = totalTime;

            // Existing children are reused in order. New items are instantiated from the resource
            // only when the sequence is longer than keyGroup's child count.
            for (int i = 0; i < keyCodeList.Count; i++)
            {
                  ComboClickQTEItem item;
                  if (i < keyGroup.childCount)
                  {
                        item = keyGroup.GetChild(i).GetComponent<ComboClickQTEItem>();
                  }
                  else
                  {
                        item = Instantiate(QA.resourceMan.GetResource<ComboClickQTEItem>("QTE/Prefab/ComboClickQTEItem"));
                        item.transform.SetParent(keyGroup, false);
                  }
                  item.gameObject.SetActiveFast(true);
                  item.SetContent(keyCodeList[i]);
            }
      }

      public void Hide()
      {
            gameObject.SetActiveFast(false);

            // Every child is deactivated, so surplus items from a longer earlier sequence stay
            // hidden until Show reactivates only the ones it needs.
            for (int i = 0; i < keyGroup.childCount; i++)
            {
                  keyGroup.GetChild(i).gameObject.SetActiveFast(false);
            }
      }

      public void SetKeyState(int keyIndex, bool isCorrect)
      {
            keyGroup.GetChild(keyIndex).GetComponent<ComboClickQTEItem>().SetState(isCorrect ? ComboClickQTEKeyType.Correct : ComboClickQTEKeyType.Error);
      }

      public void UpdateTimeBar(float progress)
      {
            // Mask width is fill width times progress, with progress expected in 0 to 1.
            timeBarMask.sizeDelta = new Vector2(timeBarFill.rect.width * progress, timeBarFill.rect.height);
      }

      private void OnDisable()
      {
            QA.keystrokeMan.RemoveLayer(layer);
      }
}
