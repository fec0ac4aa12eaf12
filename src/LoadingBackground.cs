/*
 * Once at start, colours the attached UI Image white or black, following the scene loader's
 * white-loading flag.
 */
using UnityEngine;

public class LoadingBackground : MonoBehaviour
{
    void Start() {
        if (QA.sceneLoadMan.isWhiteLoading) {
            GetComponent<UnityEngine.UI.Image>().color = Util.GetColorFromString("#FFFFFF");
        }
        else {
            GetComponent<UnityEngine.UI.Image>().color = Util.GetColorFromString("#000000");
        }
    }
}
