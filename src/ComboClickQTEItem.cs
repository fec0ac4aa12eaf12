/*
 * Shows one key of the combo sequence as an image whose sprite depends on the key, its state, and
 * whether the game is in console or standalone mode. SetContent stores the key and resets it to
 * the normal look; ComboClickQTEUI later calls SetState to mark it correct or wrong. Each of the
 * four sprite lists is indexed W=0, A=1, S=2, D=3, so every list needs at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboClickQTEItem : MonoBehaviour
{
      public Image showImage;

      public System.Collections.Generic.List<Sprite> standaloneNormalKeySpriteList;
      public System.Collections.Generic.List<Sprite> standaloneErrorKeySpriteList;

      public System.Collections.Generic.List<Sprite> consoleNormalKeySpriteList;
      public System.Collections.Generic.List<Sprite> consoleErrorKeySpriteList;

      private KeyCode keyCode;

      public void SetContent(KeyCode key)
      {
            keyCode = key;
            SetState(ComboClickQTEKeyType.Normal);
      }

      /// <summary>
      /// Normal and Error swap the sprite and resize the image to it. Correct keeps the current
      /// sprite and only changes the colour, passing white and 0.15 to Util.GetColorFromString.
      /// </summary>
      public void SetState(ComboClickQTEKeyType type)
      {
            switch (type)
            {
                  case ComboClickQTEKeyType.Normal:
                        showImage.sprite = GetNormalKeySprite(keyCode);
                        showImage.color = Color.white;
                        showImage.SetNativeSize();
                        break;
                  case ComboClickQTEKeyType.Correct:
                        showImage.color = Util.GetColorFromString("#FFFFFF", 0.15f);
                        break;
                  case ComboClickQTEKeyType.Error:
                        showImage.sprite = GetErrorKeySprite(keyCode);
                        showImage.color = Color.white;
                        showImage.SetNativeSize();
                        break;
            }
      }

      /// <summary>
      /// Console mode picks the console list and any other mode picks the standalone list. Keys
      /// other than W, A, S and D return null, which leaves the image without a sprite.
      /// </summary>
      private Sprite GetNormalKeySprite(KeyCode key)
      {
            if (key == KeyCode.W)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleNormalKeySpriteList[0] : standaloneNormalKeySpriteList[0];
            }
            else if (key == KeyCode.A)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleNormalKeySpriteList[1] : standaloneNormalKeySpriteList[1];
            }
            else if (key == KeyCode.S)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleNormalKeySpriteList[2] : standaloneNormalKeySpriteList[2];
            }
            else if (key == KeyCode.D)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleNormalKeySpriteList[3] : standaloneNormalKeySpriteList[3];
            }

            return null;
      }

      /// <summary>
      /// Same key-to-index mapping as GetNormalKeySprite, using the error lists instead.
      /// </summary>
      private Sprite GetErrorKeySprite(KeyCode key)
      {
            if (key == KeyCode.W)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleErrorKeySpriteList[0] : standaloneErrorKeySpriteList[0];
            }
            else if (key == KeyCode.A)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleErrorKeySpriteList[1] : standaloneErrorKeySpriteList[1];
            }
            else if (key == KeyCode.S)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleErrorKeySpriteList[2] : standaloneErrorKeySpriteList[2];
            }
            else if (key == KeyCode.D)
            {
                  return GameController.manager.operatingMode == OperatingMode.Console ? consoleErrorKeySpriteList[3] : standaloneErrorKeySpriteList[3];
            }

            return null;
      }
}
