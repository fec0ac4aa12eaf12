/*
 * Assigns Spine skeleton data to a list of renderers when Init is called. Each renderer gets its
 * asset from Prefab/Spine/ plus the entry's name, is reinitialised, hidden, and given a fixed
 * negative z spacing.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using TinyMessenger;

/// <summary>
/// One Inspector entry, pairing a renderer with the asset name appended to Prefab/Spine/.
/// </summary>
[System.Serializable]
public class AssignSkeletonDataInfo
{
    public SkeletonRenderer skeletonRenderer;
    public string skeletonDataName;
}

public class AssignSkeletonData : MonoBehaviour
{
    public List<AssignSkeletonDataInfo> assignSkeletonDataInfos = new List<AssignSkeletonDataInfo>();

    public void Init()
    {
        for (var i = 0; i < assignSkeletonDataInfos.Count; i++)
        {
            var assignSkeletonDataInfo = assignSkeletonDataInfos[i];
            assignSkeletonDataInfo.skeletonRenderer.skeletonDataAsset = QA.resourceMan.GetResource<SkeletonDataAsset>("Prefab/Spine/" + assignSkeletonDataInfo.skeletonDataName);
            // Initialize(true) rebuilds the renderer so the newly assigned asset takes effect.
            assignSkeletonDataInfo.skeletonRenderer.Initialize(true);
            assignSkeletonDataInfo.skeletonRenderer.gameObject.SetActiveFast(false);

            assignSkeletonDataInfo.skeletonRenderer.zSpacing = -0.00096f;
        }
    }
}
