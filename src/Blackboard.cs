/*
 * Shows the tip UI only in scene "210"; scene "209" shows the family board and hides the note
 * board, and every other scene shows the note board instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Blackboard : MonoBehaviour
{
    public GameObject familyBlackboardObj;
    public GameObject noteBlackboardObj;
    public TipUI tipUI;
    private void OnEnable()
    {
        tipUI.gameObject.SetActiveFast(SceneManager.GetActiveScene().name == "210");
        if (SceneManager.GetActiveScene().name == "209")
        {
            familyBlackboardObj.SetActiveFast(true);
            noteBlackboardObj.SetActiveFast(false);
        }
        else
        {
            familyBlackboardObj.SetActiveFast(false);
            noteBlackboardObj.SetActiveFast(true);
        }
    }
}
