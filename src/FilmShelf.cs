/*
 * Hides the lantern slide object on enable once task 300464 is present.
 */
using UnityEngine;

public class FilmShelf : MonoBehaviour {

    public GameObject lanternSlideObj;

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300464))
        {
            lanternSlideObj.SetActiveFast(false);
        }
    }
}
