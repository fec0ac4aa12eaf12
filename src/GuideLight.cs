/*
 * Each frame, shows a green material on the mesh when the object's feedback type is SCENE,
 * otherwise red.
 */
using Spine.Unity;
using UnityEngine;

public class GuideLight : MonoBehaviour {
    public Material greenMat;
    public Material redMat;
    public MeshRenderer meshRenderer;
    public ClickableObject clickableObject;

    // 更新物品指引光
    void Update() {
        // Skips the frame until both the object and its info are set.
        if(clickableObject == null || clickableObject.BaseInfo == null)
            return;

        var feedback = QA.articleMan.GetCurFeedback(clickableObject.BaseInfo);
        // sharedMaterial assigns the asset itself, so no per-renderer material copy is made.
        meshRenderer.sharedMaterial = (feedback.type == ArticleFeedbackType.SCENE ? greenMat : redMat);
    }
} 
