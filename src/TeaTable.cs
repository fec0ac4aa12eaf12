/*
 * On each enable, hides every rot fruit image, then shows the schedule only in section 200002 and
 * the first or second rot fruit in section 200005 or 200006.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeaTable : MonoBehaviour
{
    public GameObject schedule;
    public List<Image> rotFruits = new List<Image>();

    private void OnEnable()
    {
        // Resetting first keeps a fruit shown for an earlier section from staying visible.
        ResetFruits();
        schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);
        switch (GameController.manager.envInfo.curSection)
        {
            case 200005:
                rotFruits[0].gameObject.SetActiveFast(true);
                break;
            case 200006:
                rotFruits[1].gameObject.SetActiveFast(true);
                break;
        }
    }
    
    private void ResetFruits()
    {
        for (int i = 0; i < rotFruits.Count; i++)
        {
            rotFruits[i].gameObject.SetActiveFast(false);
        }
    }
}
