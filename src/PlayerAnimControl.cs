/*
 * Drives a Spine-animated player model: it picks idle, walk or run clips from movement input,
 * plays footstep sounds from animation events, mirrors the model, and fades the player in and out.
 * Start must run first, because it builds the per-instance material copies and the animationState
 * that the other methods read. Showing and hiding swap the renderer between "fade" and "normal"
 * material sets through ChangeMaterial, tween the "_Color" alpha, and wait a few frames between
 * steps. Hide and Show use frame-delay callbacks, while AsyncHide and AsyncShow await UniTask
 * frame delays and DOTween tweens. All of them set isFading for the duration of the fade.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class PlayerAnimControl : MonoBehaviour
{
    /// <summary>
    /// Index i in each list is matched by ChangeMaterial to renderer materials whose name carries
    /// the number i+1.
    /// </summary>
    private List<Material> baseMatList = new List<Material>();
    private List<Material> normalMatList = new List<Material>();
    private List<Material> fadeMatList = new List<Material>();

    /// <summary>
    /// Per-instance copies of normalMatList and fadeMatList, made at the end of Start. These are
    /// what ChangeMaterial assigns, so colour changes never touch the loaded shared assets.
    /// </summary>
    private List<Material> normalRenderMatList = new List<Material>();
    private List<Material> fadeRenderMatList = new List<Material>();

    public SkeletonAnimation runtimeSkeletonAnimation;
    private string idleKey = "idle";
    private string walkKey = "walk";
    private string runKey = "run";
    
    /// <summary>
    /// True from the start of a Show or Hide call until its fade (or instant switch) finishes.
    /// </summary>
    public bool isFading = false;

    public float verticalMoveValue = 0f;

    public float horizontalMoveValue = 0f;

    public GameObject playerModel;
    
    public AnimationState animationState;

    void Start()
    {
        // Each list is filled in a fixed order (plain, 2, 3), because ChangeMaterial maps the
        // number in a material name to position number-1.
        baseMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/Spine/Local/ZCY/Normal/ZCY-jichu_ZCY-jichu"));
        baseMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/Spine/Local/ZCY/Normal/ZCY-jichu_ZCY-jichu_2"));
        baseMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/Spine/Local/ZCY/Normal/ZCY-jichu_ZCY-jichu_3"));
        
        normalMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/PixelLitMat"));
        normalMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/PixelLitMat2"));
        normalMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/PixelLitMat3"));
        
        fadeMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/VertexLitMat"));
        fadeMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/VertexLitMat2"));
        fadeMatList.Add(ResourceManager.instance.GetResource<Material>("Prefab/PlayerMaterial/VertexLitMat3"));

        var anim = playerModel.GetComponent<SkeletonAnimation>();
        anim.skeletonDataAsset =
            ResourceManager.instance.GetResource<SkeletonDataAsset>("Prefab/Spine/SkeletonData/ZCY-jichu_SkeletonData");
        // The skin name is written before Initialize(true) runs below.
        if (GameController.manager.userInfo.hasWhiteShoes)
        {
            PlayerControl.instance.playerAnimControl.runtimeSkeletonAnimation.initialSkinName = "white";
        }
        else
        {
            PlayerControl.instance.playerAnimControl.runtimeSkeletonAnimation.initialSkinName = "grey";
        }
        // Passing true forces a full rebuild, so the skeleton data asset assigned above takes
        // effect. After this, AnimationState is non-null and can be cached.
        anim.Initialize(true);
        animationState = anim.AnimationState;
        
        anim.skeleton.SetBonesToSetupPose();
        playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
        anim.SetAnimation("idle");

        // The model is kept inactive for two frames after setup and then switched back on below.
        anim.gameObject.SetActiveFast(false);

        // Footstep sounds depend on this subscription, since HandleAnimationEventFinish only runs
        // for events raised by this AnimationState.
        anim.AnimationState.Event += HandleAnimationEventFinish;

        Util.DelayExecuteWithFrame(2, () =>
        {
            playerModel.SetActiveFast(true);
        });

        for (int i = 0; i < normalMatList.Count; i++)
        {
            normalRenderMatList.Add(new Material(normalMatList[i]));
        }
        
        for (int i = 0; i < fadeMatList.Count; i++)
        {
            fadeRenderMatList.Add(new Material(fadeMatList[i]));
        }
    }
    
    /// <summary>
    /// Both foot events play the same chapter-specific footstep with a random variant suffix.
    /// Random.Range with ints excludes the maximum, so the suffix is 1 to 5. For example, the
    /// prologue path becomes ".../zcyfootstepshome3".
    /// </summary>
    public void HandleAnimationEventFinish (TrackEntry trackEntry, Event e) {
        if (e.Data.Name == "rsound")
        {
            SoundManager.instance.PlayEffect(GetFootStepName()+ Random.Range(1, 6));
        }

        if (e.Data.Name == "lsound")
        {
            SoundManager.instance.PlayEffect(GetFootStepName()+ Random.Range(1, 6));
        }
    }

    private string GetFootStepName()
    {
        // Maps the current chapter id to a footstep sound path. Chapter 100003 also checks whether
        // the active scene is named "208". Unlisted chapters fall back to the same path used by
        // 100001, 100002 and 100005.
        switch (GameController.manager.envInfo.curChapter)
        {
            case 100001:
            case 100002:
                return "Music/6 FootStep/0 Prologue/zcyfootstepshome0/zcyfootstepshome";
            case 100003:
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "208")
                    return "Music/6 FootStep/2 ChapterTwo/ZCYFootstepsPalace2/ZCYFootstepsPalace";
                else
                    return "Music/6 FootStep/2 ChapterTwo/ZCYthe Children's Palace2/ZCYthe Children's Palace";
            case 100004:
                return "Music/6 FootStep/3 ChapterThree/ZCYfootsteps03/ZCYfootsteps";
            case 100005:
                return "Music/6 FootStep/0 Prologue/zcyfootstepshome0/zcyfootstepshome";
        }

        return "Music/6 FootStep/0 Prologue/zcyfootstepshome0/zcyfootstepshome";
    }

    /// <summary>
    /// The sign of directionScale mirrors the model horizontally. For example, -1 gives an x scale
    /// of -originScale, which makes it face the other way. The y scale stays at originScale.
    /// </summary>
    public void UpdateDirection(float directionScale)
    {
        playerModel.transform.localScale = new Vector3(SceneSetting.instance.originScale * directionScale, SceneSetting.instance.originScale, 1);
    }

    /// <summary>
    /// Picks the clip from input magnitude on either axis: 2 or more runs, 1 or more walks,
    /// anything less idles. For example, (0.5, 1.2) walks and (-2, 0) runs. The clip is only
    /// restarted when the current track-0 animation differs, so calling this every frame does not
    /// reset the loop.
    /// </summary>
    public void UpdateMoveParam(Vector2 playerControlInput)
    {
        if (Mathf.Abs(playerControlInput.x) >= 2f ||
            Mathf.Abs(playerControlInput.y) >= 2f)
        {
            if (animationState.Tracks.Items[0].Animation.Name != runKey)
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation(runKey);
            }
        }
        else if (Mathf.Abs(playerControlInput.x) >= 1f ||
                 Mathf.Abs(playerControlInput.y) >= 1f)
        {
            string key = walkKey;
            if (animationState.Tracks.Items[0].Animation.Name != key)
            {
                // Walk playback speed scales with the configured walk speed relative to 7.59. For
                // example, a playerWalkSpeedH of 3.795 plays the walk at 0.5x, and 7.59 plays it
                // at 1x.
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale =
                    GameController.manager.baseSetting.playerWalkSpeedH / 7.59f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation(key);
            }
        }
        else
        {
            string key = idleKey;
            if (animationState.Tracks.Items[0].Animation.Name != key)
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation(key);
            }
        }
    }

    /// <summary>
    /// Forces idle, then waits 4 frames before swapping to fade materials and clearing the alpha.
    /// With time 0, the alpha drops to 0 at once and the object is deactivated. Otherwise every
    /// material tweens to alpha 0 over time, and the tween on the last material deactivates the
    /// object, runs the callback and clears isFading.
    /// </summary>
    public void Hide(float time = 0f, Util.NoneParamFunction callback = null)
    {
        if (animationState != null)
        {
            if (animationState.Tracks.Items[0].Animation.Name != "idle")
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation("idle");
            }
        }
        isFading = true;
        Util.DelayExecuteWithFrame(4, () =>
        {
            ChangeMaterial(false);
            var meshRenderer = playerModel.GetComponent<MeshRenderer>();
            // Instant path: alpha goes straight to 0, and the callback runs in the same frame.
            if (Mathf.Approximately(time, 0f))
            {
                for (int i = 0; i < meshRenderer.materials.Length; i++)
                {
                    Color tempColor = meshRenderer.materials[i].GetColor("_Color");
                    meshRenderer.materials[i].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 0f));
                }

                gameObject.SetActiveFast(false);
                callback?.Invoke();
                isFading = false;
                return;
            }

            for (int i = 0; i < meshRenderer.materials.Length; i++)
            {
                int index = i;
                Color tempColor = meshRenderer.materials[index].GetColor("_Color");
                Tween tween = meshRenderer.materials[index].DOColor(new Color(tempColor.r, tempColor.g, tempColor.b, 0f), "_Color", time);
                // Only the last material's tween finishes the hide. Every tween restores its own
                // material's alpha to 1 after completing, so the next show does not start from
                // transparent materials.
                if (index == meshRenderer.materials.Length - 1)
                {
                    tween.OnComplete(() =>
                    {
                        gameObject.SetActiveFast(false);
                        callback?.Invoke();
                        meshRenderer.materials[index].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
                        isFading = false;
                    });
                }
                else
                {
                    tween.OnComplete(() =>
                    {
                        meshRenderer.materials[index].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
                    });
                }
            }
        });
    }

    /// <summary>
    /// Awaitable counterpart of Hide with no callback. With a nonzero time, it returns only after
    /// the last material's alpha tween completes and the object has been deactivated.
    /// </summary>
    public async UniTask AsyncHide(float time = 0f)
    {
        if (animationState != null)
        {
            if (animationState.Tracks.Items[0].Animation.Name != "idle")
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation("idle");
            }
        }
        isFading = true;
        await UniTask.DelayFrame(4);
        ChangeMaterial(false);
        var meshRenderer = playerModel.GetComponent<MeshRenderer>();
        if (Mathf.Approximately(time, 0f))
        {
            for (int i = 0; i < meshRenderer.materials.Length; i++)
            {
                Color tempColor = meshRenderer.materials[i].GetColor("_Color");
                meshRenderer.materials[i].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 0f));
            }

            gameObject.SetActiveFast(false);
            isFading = false;
            return;
        }

        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            int index = i;
            Color tempColor = meshRenderer.materials[index].GetColor("_Color");
            Tween tween = meshRenderer.materials[index].DOColor(new Color(tempColor.r, tempColor.g, tempColor.b, 0f), "_Color", time);
            if (index == meshRenderer.materials.Length - 1)
            {
                // Awaiting the tween suspends until the fade on the last material ends, and only
                // then deactivates the object and clears isFading.
                await tween;
                gameObject.SetActiveFast(false);
                meshRenderer.materials[index].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
                isFading = false;
            }
            else
            {
                meshRenderer.materials[index].SetColor("_Color", new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
            }
        }
    }

    /// <summary>
    /// Places and scales the player, activates it, then after 2 frames either snaps all alphas to 1
    /// and switches to normal materials (time 0), or runs a timed fade-in. In the timed path, the
    /// model is held at zero scale until fade materials with alpha 0 are in place, which keeps it
    /// from appearing before the fade starts.
    /// </summary>
    public void Show(Vector3 pos, float scale, float time = 0f, Util.NoneParamFunction callback = null)
    {
        if (animationState != null)
        {
            if (animationState.Tracks.Items[0].Animation.Name != "idle")
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation("idle");
            }
        }
        transform.position = pos;
        playerModel.transform.localScale = new Vector3(SceneSetting.instance.originScale * scale, SceneSetting.instance.originScale, 1);
        Vector3 tempScale = Vector3.zero;
        isFading = true;
        // For a timed show, the target scale is saved and the model is collapsed to zero until the
        // transparent fade materials are applied.
        if (!Mathf.Approximately(time, 0f))
        {
            tempScale = new Vector3(SceneSetting.instance.originScale * scale, SceneSetting.instance.originScale, 1);
            playerModel.transform.localScale = Vector3.zero;
        }
        gameObject.SetActiveFast(true);
        var meshRenderer = playerModel.GetComponent<MeshRenderer>();
        Util.DelayExecuteWithFrame(2, () =>
        {
            if (Mathf.Approximately(time, 0f))
            {
                for (int i = 0; i < meshRenderer.materials.Length; i++)
                {
                    Color tempColor = meshRenderer.materials[i].GetColor("_Color");
                    meshRenderer.materials[i].SetColor("_Color", new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
                }

                isFading = false;
                ChangeMaterial(true);
                callback?.Invoke();
                return;
            }

            // Waits 2 more frames, then swaps to fade materials, zeroes their alpha, restores the
            // saved scale and tweens the alpha toward 0.6 over time.
            Util.DelayExecuteWithFrame(2, () =>
            {
                ChangeMaterial(false);
            
                for (int i = 0; i < meshRenderer.materials.Length; i++)
                {
                    int index = i;
                    Color tempColor = meshRenderer.materials[index].GetColor("_Color");
                    meshRenderer.materials[index].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 0f));
                }
                
                playerModel.transform.localScale = tempScale;
                
                for (int i = 0; i < meshRenderer.materials.Length; i++)
                {
                    int index = i;
                    Color tempColor = meshRenderer.materials[index].GetColor("_Color");
                    Tween tween = meshRenderer.materials[index].DOColor(new Color(tempColor.r, tempColor.g, tempColor.b, 0.6f), "_Color", time);
                    if (index == meshRenderer.materials.Length - 1)
                    {
                        // The callback and isFading reset happen as soon as the last tween
                        // completes. The swap back to normal materials follows 2 frames later.
                        tween.OnComplete(() =>
                        {
                            Util.DelayExecuteWithFrame(2, () =>
                            {
                                ChangeMaterial(true);
                            });
                            callback?.Invoke();
                            isFading = false;
                        });
                    }
                }
            });
        });
    }

    /// <summary>
    /// Awaitable counterpart of Show with the same steps and frame delays. It returns after the
    /// normal materials are restored, or right after the instant switch when time is 0.
    /// </summary>
    public async UniTask AsyncShow(Vector3 pos, float scale, float time = 0f, Util.NoneParamFunction callback = null)
    {
        if (animationState != null)
        {
            if (animationState.Tracks.Items[0].Animation.Name != "idle")
            {
                playerModel.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1f;
                playerModel.GetComponent<SkeletonAnimation>().SetAnimation("idle");
            }
        }
        transform.position = pos;
        playerModel.transform.localScale = new Vector3(SceneSetting.instance.originScale * scale, SceneSetting.instance.originScale, 1);
        Vector3 tempScale = Vector3.zero;
        isFading = true;
        if (!Mathf.Approximately(time, 0f))
        {
            tempScale = new Vector3(SceneSetting.instance.originScale * scale, SceneSetting.instance.originScale, 1);
            playerModel.transform.localScale = Vector3.zero;
        }
        gameObject.SetActiveFast(true);
        var meshRenderer = playerModel.GetComponent<MeshRenderer>();
        
        
        
        await UniTask.DelayFrame(2);
        if (Mathf.Approximately(time, 0f))
        {
            for (int i = 0; i < meshRenderer.materials.Length; i++)
            {
                Color tempColor = meshRenderer.materials[i].GetColor("_Color");
                meshRenderer.materials[i].SetColor("_Color", new Color(tempColor.r, tempColor.g, tempColor.b, 1f));
            }

            isFading = false;
            ChangeMaterial(true);
            return;
        }
        
        await UniTask.DelayFrame(2);
        ChangeMaterial(false);
            
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            int index = i;
            Color tempColor = meshRenderer.materials[index].GetColor("_Color");
            meshRenderer.materials[index].SetColor("_Color",new Color(tempColor.r, tempColor.g, tempColor.b, 0f));
        }
                
        playerModel.transform.localScale = tempScale;
                
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            int index = i;
            Color tempColor = meshRenderer.materials[index].GetColor("_Color");
            Tween tween = meshRenderer.materials[index].DOColor(new Color(tempColor.r, tempColor.g, tempColor.b, 0.6f), "_Color", time);
            if (index == meshRenderer.materials.Length - 1)
            {
                // Waits for the last material's fade-in to finish, plus 2 frames, before switching
                // to the normal material set.
                await tween;
                await UniTask.DelayFrame(2);
                ChangeMaterial(true);
                isFading = false;
            }
        }
    }

    /// <summary>
    /// Replaces each renderer material with the copy whose list position matches the first number
    /// in its name, minus one. For example, a name containing "2" maps to index 1, and a name with
    /// no digits maps to index 0. The new array is assigned as a whole, because editing the array
    /// returned by materials would not update the renderer.
    /// </summary>
    private void ChangeMaterial(bool isNormal)
    {
        var meshRenderer = playerModel.GetComponent<MeshRenderer>();
        Material[] tempMatList = new Material[meshRenderer.materials.Length];
        List<Material> tempMats = isNormal ? normalRenderMatList : fadeRenderMatList;
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            Match match = new Regex(@"\d+").Match(meshRenderer.materials[i].name);
            if (match.Success)
            {
                tempMatList[i] = tempMats[int.Parse(match.Value) - 1];
            }
            else
            {
                tempMatList[i] = tempMats[0];
            }
        }

        meshRenderer.materials = tempMatList;
    }

    /// <summary>
    /// 切换玩家动画皮肤
    /// </summary>
    public void ChangePlayerSkin(PlayerSkin skin)
    {
        // Only the idle and walk clip names change; runKey stays as it is. The new keys take
        // effect the next time UpdateMoveParam or UpdateMoveParam's idle check sees a different
        // current clip.
        switch (skin)
        {
            case PlayerSkin.None:
                idleKey = "idle";
                walkKey = "walk";
                break;
            case PlayerSkin.Bag:
                idleKey = "idle-bao";
                walkKey = "walk-bao";
                break;
            case PlayerSkin.Flash:
                idleKey = "idle-Flashlight";
                walkKey = "walk";
                break;
            case PlayerSkin.Mourn:
                idleKey = "idle-Mourn";
                walkKey = "walk-Mourn";
                break;
            default:
                idleKey = "idle";
                walkKey = "walk";
                break;
        }
    }

    public void ChangeAnimSpeed(float timeScale)
    {
        // Sets the component-wide time scale. This is separate from the AnimationState.TimeScale
        // that UpdateMoveParam sets per clip, so a walk-speed scale chosen there is not
        // overwritten.
        playerModel.GetComponent<SkeletonAnimation>().timeScale = timeScale;
    }
}
