/*
 * At Start, loads the SkeletonDataAsset under Prefab/Spine/ named by spineName into the renderer,
 * then sets the object active from finishFadeActive.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonConfiger : MonoBehaviour
{
    public SkeletonRenderer skeletonRenderer;
    public string spineName;
    public bool finishFadeActive;

    // Start is called before the first frame update
    void Start()
    {
        skeletonRenderer.skeletonDataAsset = QA.resourceMan.GetResource<SkeletonDataAsset>("Prefab/Spine/" + spineName);
        gameObject.SetActiveFast(finishFadeActive);
    }
}
