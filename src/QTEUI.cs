/*
 * Holds the four QTE panels so other code can ask whether any of them is active in the hierarchy,
 * or hide them all at once. Each panel reference must be assigned, since both methods use all
 * four.
 */
using UnityEngine;

public class QTEUI : MonoBehaviour
{
      public SingleClickQTEUI singleClickQTEUI;
      public ComboClickQTEUI comboClickQTEUI;
      public LoopClickQTEUI loopClickQTEUI;

      /// <summary>
      /// 检测qte查看是否处于qte状态
      /// </summary>
      public CheckClickQTEUI checkClickQTEUI;

      public bool IsShowing()
      {
            return singleClickQTEUI.gameObject.activeInHierarchy ||
                   loopClickQTEUI.gameObject.activeInHierarchy ||
                   comboClickQTEUI.gameObject.activeInHierarchy ||
                   checkClickQTEUI.gameObject.activeInHierarchy;
      }

      public void Hide()
      {
            singleClickQTEUI.Hide();
            comboClickQTEUI.Hide();
            loopClickQTEUI.Hide();
            checkClickQTEUI.Hide();
      }
}
