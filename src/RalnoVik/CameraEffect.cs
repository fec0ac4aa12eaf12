/*
 * Drives timed screen effects by attaching filter components to the scene's cameras and animating
 * their fields with DOTween tweens and sequences, one coroutine and UniTask awaits. Most public
 * entry points first call FindCamera, which refills the shared cameras list with the Main Camera
 * and/or UICamera objects, then fetch or add one component per camera through
 * GetCameraEffectComponent, which also switches it on. Effects that end on their own disable or
 * destroy their component when their last tween or delay finishes; the others stay on until a
 * matching Remove method destroys the component. The fox methods save post-processing, ambient
 * colour and fog settings into fields so the fox remove methods can write them back.
 */
using System.Collections;
using System.Collections.Generic;
using BeautifyEffect;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UB.Simple2dWeatherEffects.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace RalnoVik
{
    /// <summary>
    /// A MonoBehaviour so it can call StartCoroutine and Destroy; it has no Update of its own, and
    /// all timing comes from DOTween, the coroutine or Util delay calls.
    /// </summary>
    public class CameraEffect : MonoBehaviour
    {
        /// <summary>
        /// Working list shared by all methods: FindCamera clears and refills it on every call, main
        /// camera first and UI camera second. It is read only inside the calling method's own loop,
        /// never from tween callbacks, which capture per-camera locals instead, so a later
        /// FindCamera cannot change what a running effect touches.
        /// </summary>
        private List<Camera> cameras = new List<Camera>();
        /// <summary>
        /// Only PlayOnceBackdateEffect and PlaySquintEffect touch this image, always through
        /// zero-duration fades to alpha 0.
        /// </summary>
        public Image maskImage;
        /// <summary>
        /// Completion callback for PlayCameraEffect. The private effect methods read this field
        /// when their last tween finishes, not when they start, so a newer PlayCameraEffect call in
        /// the meantime changes which callback fires.
        /// </summary>
        private UnityAction callback;
        /// <summary>
        /// Profile the PostProcessVolume had before a fox Play method swapped in its own; both fox
        /// remove methods put it back.
        /// </summary>
        private PostProcessProfile originProfile;
        /// <summary>
        /// The main camera's D2FogsNoiseTexPE as found by a fox Play method, its enabled state
        /// beforehand, and a D2FogInfo copy of the values then overwritten; d2FogInfo stays null
        /// when no such component was found, and the remove methods test it before restoring.
        /// </summary>
        private D2FogsNoiseTexPE originD2Fog;
        private bool originD2FogEnable;
        private D2FogInfo d2FogInfo;
        /// <summary>
        /// Same trio for the main camera's VolumetricFog: the component, its prior enabled state
        /// and a VolumetricFogInfo copy of the overwritten fields.
        /// </summary>
        private VolumetricFog originVolumetricFog;
        private bool originVolumetricFogEnable;
        private VolumetricFogInfo volumetricFogInfo;
        /// <summary>
        /// Ambient sky colour saved before a fox Play method replaces it; written back by both fox
        /// remove methods.
        /// </summary>
        private Color ambientOriginColor;
        
        /// <summary>
        /// Resolves the cameras for cameraType, stores callback, then dispatches to one private
        /// effect. An effectType with no case does only those two steps, and when no camera is
        /// found the effect loops run zero times, so the callback is never invoked.
        /// </summary>
        public void PlayCameraEffect(CameraEffectType effectType, CameraType cameraType, UnityAction callback = null)
        {
            FindCamera(cameraType);
            this.callback = callback;
            switch (effectType)
            {
                case CameraEffectType.ONCE_BACKDATE:
                    PlayOnceBackdateEffect();
                    break;
                case CameraEffectType.BACKDATE:
                    PlayBackdateEffect();
                    break;
                case CameraEffectType.GRADIENTS_ELECTRIC:
                    PlayGradientsElectricEffect();
                    break;
                case CameraEffectType.GRADIENTS_TECH:
                    PlayGradientsTechEffect();
                    break;
                case CameraEffectType.TRANCE:
                    PlayTranceEffect();
                    break;
            }
        }

        /// <summary>
        /// Three-second effect on each camera: a twist distortion grows from 0 to 1.5 while a spot
        /// radius shrinks from 1 to -1, with the hue filter on at fixed Switch and Fade values. The
        /// mask is made black and given zero-duration fades to alpha 0 at the start and again at
        /// the end.
        /// </summary>
        private void PlayOnceBackdateEffect()
        {
            maskImage.color = Color.black;
            maskImage.DOFade(0, 0);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                // Copied each pass so every completion lambda captures its own index rather than
                // the shared loop variable; only the lambda with index cameraCount - 1 invokes the
                // callback, so it fires once even with two cameras.
                int index = i;
                CameraFilterPack_Distortion_Twist effect = GetCameraEffectComponent<CameraFilterPack_Distortion_Twist>(camera);
                CameraFilterPack_Gradients_Hue hueEffect = GetCameraEffectComponent<CameraFilterPack_Gradients_Hue>(camera);
                hueEffect.Switch = 0.691f;
                hueEffect.Fade = 0;
                effect.Distortion = 0;
                effect.Size = 2;
                CameraFilterPack_FX_Spot spotEffect = GetCameraEffectComponent<CameraFilterPack_FX_Spot>(camera);
                spotEffect.Radius = 1;
                // Both tweens are linear and 3 seconds long, so spot and twist finish together; at
                // 1.5 s the radius is 0 and the distortion 0.75.
                DOTween.To(() => spotEffect.Radius, x => spotEffect.Radius = x, -1, 3).SetEase(Ease.Linear);
                DOTween.To(() => effect.Distortion, x => effect.Distortion = x, 1.5f, 3).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        // Disabling keeps the components on the camera; the next
                        // GetCameraEffectComponent call for them enables them again.
                        effect.enabled = false;
                        hueEffect.enabled = false;
                        spotEffect.enabled = false;
                        if (index == cameraCount - 1)
                        {
                            maskImage.DOFade(0, 0);
                            callback?.Invoke();
                        }
                    });
            }
        }

        /// <summary>
        /// Takes a LightningSimulator item from ObjectPool.instance and plays one thunder sound
        /// through SoundManager; no camera is looked up, and callback is run from the completion
        /// lambda handed to PlayEffect rather than from any tween.
        /// </summary>
        public void ThunderLightEffect(int type = 2, Util.NoneParamFunction callback = null)
        {
            if (type < 0 || type > 3)
            {
                type = 2;
            }

            if (type == 3)
            {
                type = Random.Range(0, 2);
            }

            ObjectPool.instance.GetItem("LightningSimulator");
            string[] paths = new[]
            {
                "Music/1 ChapterOne/Section 4/Thunder001"
            };
            SoundManager.instance.PlayEffect(paths[0], false, 1, 0, () =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Twist distortion rises from 0 to 1.5 over 1.5 s with an ease-in, then falls back to 0
        /// linearly over another 1.5 s, 3 s in all, after which the twist component is disabled.
        /// </summary>
        private void PlayBackdateEffect()
        {
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Distortion_Twist effect = GetCameraEffectComponent<CameraFilterPack_Distortion_Twist>(camera);
                effect.Distortion = 0;
                effect.Size = 2;
                // A sequence plays its appended tweens one after another, so the second tween
                // starts from the 1.5 where the first ended.
                Sequence sequence = DOTween.Sequence();
                sequence.Append(DOTween.To(() => effect.Distortion, x => effect.Distortion = x, 1.5f, 1.5f)
                    .SetEase(Ease.InQuad));
                int index = i;
                sequence.Append(DOTween.To(() => effect.Distortion, x => effect.Distortion = x, 0, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    effect.enabled = false;
                    if (index == cameraCount - 1)
                    {
                        callback?.Invoke();
                    }
                }));
                sequence.Play();
            }
        }
        
        /// <summary>
        /// Flash of the electric gradient: Fade goes 0 to 1 in 0.1 s, holds 0.2 s and returns to 0
        /// in 0.1 s, 0.4 s in total, matching the 0.4 s passed to PlayTempOldMovieEffect so both
        /// filters end about together.
        /// </summary>
        private void PlayGradientsElectricEffect()
        {
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_Gradients_ElectricGradient effect =
                    GetCameraEffectComponent<CameraFilterPack_Gradients_ElectricGradient>(camera);
                // PlayTempOldMovieEffect walks the whole cameras list itself, so with two cameras
                // each camera's old-movie filter is set up on both loop passes and two disables
                // are scheduled for it.
                PlayTempOldMovieEffect(0.4f);
                effect.Fade = 0;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(DOTween.To(() => effect.Fade, x => effect.Fade = x, 1, 0.1f).SetEase(Ease.Linear));
                sequence.AppendInterval(0.2f);
                sequence.Append(DOTween.To(() => effect.Fade, x => effect.Fade = x, 0, 0.1f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        effect.enabled = false;
                        if (index == cameraCount - 1)
                        {
                            callback?.Invoke();
                        }
                    }));
                sequence.Play();
            }
        }
        
        /// <summary>
        /// Same timing as PlayGradientsElectricEffect, 0.1 s up, 0.2 s hold, 0.1 s down, using the
        /// tech gradient filter instead.
        /// </summary>
        private void PlayGradientsTechEffect()
        {
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_Gradients_Tech effect = GetCameraEffectComponent<CameraFilterPack_Gradients_Tech>(camera);
                PlayTempOldMovieEffect(0.4f);
                effect.Fade = 0;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(DOTween.To(() => effect.Fade, x => effect.Fade = x, 1, 0.1f).SetEase(Ease.Linear));
                sequence.AppendInterval(0.2f);
                sequence.Append(DOTween.To(() => effect.Fade, x => effect.Fade = x, 0, 0.1f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        effect.enabled = false;
                        if (index == cameraCount - 1)
                        {
                            callback?.Invoke();
                        }
                    }));
                sequence.Play();
            }
        }
        
        /// <summary>
        /// Vision blur through the glasses filter: VisionBlur goes 0 to 0.01 in 0.3 s, holds 0.2 s
        /// and returns to 0 in 0.1 s, 0.6 s in all, while the old-movie overlay is scheduled off
        /// after 0.4 s. Fade is set to 0 and not tweened.
        /// </summary>
        private void PlayTranceEffect()
        {
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_Glasses_On effect = GetCameraEffectComponent<CameraFilterPack_Glasses_On>(camera);
                PlayTempOldMovieEffect(0.4f);
                effect.Fade = 0;
                effect.VisionBlur = 0;
                Sequence sequence = DOTween.Sequence();
                // Runs this sequence on unscaled time, so it still plays while Time.timeScale is
                // 0; no other sequence here calls SetUpdate.
                sequence.SetUpdate(true);
                sequence.Append(DOTween.To(() => effect.VisionBlur, x => effect.VisionBlur = x, 0.01f, 0.3f).SetEase(Ease.Linear));
                sequence.AppendInterval(0.2f);
                sequence.Append(DOTween.To(() => effect.VisionBlur, x => effect.VisionBlur = x, 0, 0.1f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        effect.enabled = false;
                        if (index == cameraCount - 1)
                        {
                            callback?.Invoke();
                        }
                    }));
                sequence.Play();
            }
        }
        
        /// <summary>
        /// Turns the old-movie filter on at Distortion 1 on every listed camera. The default -1 is
        /// a sentinel: then nothing here disables the filter and it stays on; any other value goes
        /// to Util.DelayExecuteWithSecond together with a lambda that disables it.
        /// </summary>
        private void PlayTempOldMovieEffect(float delayTime = -1)
        {
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_TV_Old_Movie effect = GetCameraEffectComponent<CameraFilterPack_TV_Old_Movie>(camera);
                effect.Distortion = 1;
                if (delayTime != -1)
                {
                    Util.DelayExecuteWithSecond(delayTime, () =>
                    {
                        effect.enabled = false;
                    });
                }
            }
        }
        
        /// <summary>
        /// Refills the cameras list for cameraType and returns one Beautify per camera in the same
        /// order, adding and enabling components as needed. Callers index [0], which is the main
        /// camera for BOTH and throws ArgumentOutOfRangeException when no camera was found.
        /// </summary>
        public List<Beautify> FindCameraBeautify(CameraType cameraType)
        {
            FindCamera(cameraType);
            List<Beautify> list = new List<Beautify>();
            for (int i = 0; i < cameras.Count; i++)
            {
                list.Add(GetCameraEffectComponent<Beautify>(cameras[i]));
            }

            return list;
        }
        
        /// <summary>
        /// Looks cameras up by object name with GameObject.Find, which only sees active objects. A
        /// missing object or Camera component returns early, so BOTH can yield just the main camera
        /// when UICamera is absent, and nothing at all when Main Camera is absent, even if UICamera
        /// exists.
        /// </summary>
        private void FindCamera(CameraType cameraType)
        {
            cameras.Clear();
            GameObject go;
            Camera camera;
            switch (cameraType)
            {
                case CameraType.BOTH:
                    // Exact object names; renaming either camera object makes its lookup return
                    // null and ends the method with whatever was added so far.
                    go = GameObject.Find("Main Camera");
                    if (go == null)
                    {
                        return;
                    }
                    camera = go.GetComponent<Camera>();
                    if (camera == null)
                    {
                        return;
                    }

                    cameras.Add(camera);
                    go = GameObject.Find("UICamera");
                    if (go == null)
                    {
                        return;
                    }
                    camera = go.GetComponent<Camera>();
                    if (camera == null)
                    {
                        return;
                    }

                    cameras.Add(camera);
                    break;
                case CameraType.MAIN_CAMERA:
                    go = GameObject.Find("Main Camera");
                    if (go == null)
                    {
                        return;
                    }
                    camera = go.GetComponent<Camera>();
                    if (camera == null)
                    {
                        return;
                    }

                    cameras.Add(camera);
                    break;
                case CameraType.UI_CAMERA:
                    go = GameObject.Find("UICamera");
                    if (go == null)
                    {
                        return;
                    }
                    camera = go.GetComponent<Camera>();
                    if (camera == null)
                    {
                        return;
                    }

                    cameras.Add(camera);
                    break;
            }
        }
        
        /// <summary>
        /// Get-or-add: returns the T already on the camera's GameObject or adds a new one, and in
        /// both cases sets enabled to true, so a component left disabled by an earlier effect is
        /// switched back on. A null camera returns null.
        /// </summary>
        public T GetCameraEffectComponent<T>(Camera camera = null) where T : MonoBehaviour
        {
            if (camera == null)
            {
                return null;
            }

            // TryGetComponent leaves effect null when the GameObject has no T, which sends control
            // to AddComponent.
            camera.gameObject.TryGetComponent(out T effect);
            if (effect == null)
            {
                effect = camera.gameObject.AddComponent<T>();
            }

            effect.enabled = true;
            return effect;
        }
        
        /// <summary>
        /// Unlike the Remove methods below, which go through GetCameraEffectComponent and so add a
        /// component before destroying it, this destroys only a T that is already present. Unity
        /// defers the actual destruction to the end of the current frame.
        /// </summary>
        public void RemiveCameraEffectComponent<T>(Camera camera = null) where T : MonoBehaviour
        {
            if (camera == null)
            {
                return;
            }
            camera.gameObject.TryGetComponent(out T result);
            if (result != null)
            {
                Destroy(result);
            }
        }
        
        /// <summary>
        /// Scripted tilt-shift blur on the UI camera with four staged callbacks. From the call,
        /// Amount reaches 10 at 2 s, dips to 6 at 2.5 s (callback1), climbs to 13 at 3.5 s, then
        /// Amount and Position return to 0 over 2 s; after the 3.2 delay Position and Amount go to
        /// -1 and 19 in 0.5 s (callback3), and after a further 1 delay both fall to 0 over 6 s,
        /// when the filter is disabled and callback4 runs. callback2 comes from a 1.5 delay started
        /// at 3.5 s. All four are called without null checks, so each must be non-null.
        /// </summary>
        public void DinningBlurTiltShiftEffect(Util.NoneParamFunction callback1, Util.NoneParamFunction callback2, Util.NoneParamFunction callback3, Util.NoneParamFunction callback4)
        {
            FindCamera(CameraType.UI_CAMERA);
            // Needs UICamera to be found; with an empty list this index throws
            // ArgumentOutOfRangeException. The same holds for every method here that reads
            // cameras[0].
            Camera camera = cameras[0];
            CameraFilterPack_Blur_Tilt_Shift effect = GetCameraEffectComponent<CameraFilterPack_Blur_Tilt_Shift>(camera);
            effect.Amount = 0;
            effect.FastFilter = 9;
            effect.Smooth = 0.5f;
            effect.Size = 1;
            effect.Position = 0;
            // Position moves to -1 over the first second while Amount is still climbing over two,
            // so the two tweens overlap.
            DOTween.To(() => effect.Position, x => effect.Position = x, -1, 1).SetEase(Ease.Linear);
            DOTween.To(() => effect.Amount, x => effect.Amount = x, 10, 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                Sequence sequence = DOTween.Sequence();
                sequence.Append(DOTween.To(() => effect.Amount, x => effect.Amount = x, 13, 0.2f).SetEase(Ease.Linear));
                // No ease is set on this step, so DOTween's default ease applies, unlike the
                // linear steps around it.
                sequence.Append(DOTween.To(() => effect.Amount, x => effect.Amount = x, 6, 0.3f).OnComplete(() =>
                {
                    callback1();
                }));
                sequence.Append(DOTween.To(() => effect.Amount, x => effect.Amount = x, 13, 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Util.DelayExecuteWithSecondsRealtime(1.5f, () =>
                    {
                        callback2();
                    });
                    DOTween.To(() => effect.Amount, x => effect.Amount = x, 0, 2).SetEase(Ease.Linear);
                    // FastFilter, Smooth and Size are tweened to the same 9, 0.5 and 1 set at the
                    // start, so they end where they began even if something changed them in
                    // between.
                    DOTween.To(() => effect.FastFilter, x => effect.FastFilter = x, 9, 2).SetEase(Ease.Linear);
                    DOTween.To(() => effect.Smooth, x => effect.Smooth = x, 0.5f, 2).SetEase(Ease.Linear);
                    DOTween.To(() => effect.Size, x => effect.Size = x, 1, 2).SetEase(Ease.Linear);
                    DOTween.To(() => effect.Position, x => effect.Position = x, 0, 2).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Util.DelayExecuteWithSecondsRealtime(3.2f, () =>
                        {
                            DOTween.To(() => effect.Position, x => effect.Position = x, -1, 0.5f).SetEase(Ease.Linear);
                            DOTween.To(() => effect.Amount, x => effect.Amount = x, 19, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                callback3();
                                Util.DelayExecuteWithSecondsRealtime(1, () =>
                                {
                                    DOTween.To(() => effect.Amount, x => effect.Amount = x, 0, 6).SetEase(Ease.Linear);
                                    DOTween.To(() => effect.Position, x => effect.Position = x, 0, 6).SetEase(Ease.Linear).OnComplete(() =>
                                    {
                                        effect.enabled = false;
                                        callback4();
                                    });
                                });
                            });
                        });
                    });
                }));
                sequence.Play();
            });
        }
        
        /// <summary>
        /// Radius climbs from 0 to 500 in 0.4 s, a 500-to-500 tween holds it for 0.25 s, then it
        /// returns to 0 in 0.4 s; the filter is disabled and callback runs at 1.05 s.
        /// </summary>
        public void DiningTalkBlurMovieEffect(Util.NoneParamFunction callback)
        {
            FindCamera(CameraType.UI_CAMERA);
            Camera camera = cameras[0];
            CameraFilterPack_Blur_Movie effect = GetCameraEffectComponent<CameraFilterPack_Blur_Movie>(camera);
            effect.Radius = 0;
            effect.Factor = 200;
            effect.FastFilter = 3;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => effect.Radius, x => effect.Radius = x, 500, 0.4f).SetEase(Ease.Linear));
            sequence.Append(
                DOTween.To(() => effect.Radius, x => effect.Radius = x, 500, 0.25f));
            sequence.Append(DOTween.To(() => effect.Radius, x => effect.Radius = x, 0, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                effect.enabled = false;
                callback?.Invoke();
            }));
            sequence.Play();
        }
        
        /// <summary>
        /// Radius rises to 1000 over 2 s and a 1000-to-1000 tween holds it for 1.5 s; it is never
        /// ramped down, the filter is simply disabled at 3.5 s before callback runs.
        /// </summary>
        public void DiningTalkBlurMovieFailEffect(Util.NoneParamFunction callback)
        {
            FindCamera(CameraType.UI_CAMERA);
            Camera camera = cameras[0];
            CameraFilterPack_Blur_Movie effect = GetCameraEffectComponent<CameraFilterPack_Blur_Movie>(camera);
            effect.Radius = 0;
            effect.Factor = 200;
            effect.FastFilter = 3;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => effect.Radius, x => effect.Radius = x, 1000, 2).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Radius, x => effect.Radius = x, 1000, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                effect.enabled = false;
                callback?.Invoke();
            }));
            sequence.Play();
        }
        
        /// <summary>
        /// Chromatic-aberration jitter on the UI camera with a focus blur alongside. The offset
        /// sequence lasts 2.23 s: 0.5 + 0.2 + 0.2, then 0.5 for each of two loop passes, then 0.33
        /// for the last four steps. In parallel BlurFocusEffect narrows the focus over 1 s and then
        /// starts an endless 8-to-10 _Size loop tagged dinningFocus, which the offset sequence's
        /// completion kills by id before invoking callback.
        /// </summary>
        public void DiningTalkEffect(Util.NoneParamFunction callback)
        {
            FindCamera(CameraType.UI_CAMERA);
            Camera camera = cameras[0];
            CameraFilterPack_Color_Chromatic_Aberration effect = GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera);
            CameraFilterPack_Blur_Focus blurFocus = GetCameraEffectComponent<CameraFilterPack_Blur_Focus>(camera);
            blurFocus._Eyes = 10;
            blurFocus._Size = 2;
            Sequence sequence = DOTween.Sequence();
            // Append returns the sequence, so SetId tags the whole sequence rather than the
            // zero-length tween that starts Offset at 0.
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0, 0).SetEase(Ease.Linear)).SetId("DiningTalkChromaticAberrationEffect");
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.02f, 0.5f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0.02f, 0.2f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.02f, 0.2f).SetEase(Ease.Linear));
            // Two identical passes of 0.2 + 0.1 + 0.1 + 0.1 s add 1.0 s to the sequence.
            for (int i = 0; i < 2; i++)
            {
                sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0.02f, 0.2f).SetEase(Ease.Linear));
                sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.02f, 0.1f).SetEase(Ease.Linear));
                sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.003f, 0.1f).SetEase(Ease.Linear));
                sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0.002f, 0.1f).SetEase(Ease.Linear));
            }
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.005f, 0.09f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.008f, 0.09f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0.009f, 0.08f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, 0.02f, 0.06f).SetEase(Ease.Linear));
            sequence.Append(DOTween.To(() => effect.Offset, x => effect.Offset = x, -0.02f, 0.01f).SetEase(Ease.Linear).OnComplete(() =>
            {
                DOTween.Kill("dinningFocus");
                callback?.Invoke();
                // The components are disabled only in the lambda handed to
                // Util.DelayExecuteWithSecondsRealtime with 0.1, after callback has already run.
                Util.DelayExecuteWithSecondsRealtime(0.1f, () =>
                {
                    effect.enabled = false;
                    blurFocus.enabled = false;
                });
            }));
            sequence.Play();
            // The coroutine belongs to this MonoBehaviour, so it stops if this GameObject is
            // deactivated or this component destroyed, and then the dinningFocus loop is never
            // started.
            StartCoroutine(BlurFocusEffect(blurFocus, 1, () =>
            {
                Sequence innerSqeunce = DOTween.Sequence();
                innerSqeunce.SetId("dinningFocus");
                innerSqeunce.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 8, 0.5f).SetEase(Ease.Linear));
                innerSqeunce.Append(
                    DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 10, 0.5f).SetEase(Ease.Linear));
                innerSqeunce.Play();
                // SetLoops(-1) repeats the 1 s cycle forever; it ends only when DOTween.Kill is
                // called with the dinningFocus id.
                innerSqeunce.SetLoops(-1);
            }));
        }

        /// <summary>
        /// 生日蛋糕相关摄像机效果
        /// </summary>
        public void PlayCakeEffect()
        {
            // Needs UICamera; turns on three filters there: focus blur, chromatic aberration and
            // full-colour adjust.
            FindCamera(CameraType.UI_CAMERA);
            Camera camera = cameras[0];
            CameraFilterPack_Blur_Focus blurFocus = GetCameraEffectComponent<CameraFilterPack_Blur_Focus>(camera);
            CameraFilterPack_Color_Chromatic_Aberration caEffect =
                GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera);
            CameraFilterPack_Colors_Adjust_FullColors fullColorEffect =
                GetCameraEffectComponent<CameraFilterPack_Colors_Adjust_FullColors>(camera);
            // Offset starts at 0; the tween below raises it to 0.001 in 0.6 s, after which an
            // endless 0.2 s cycle pulses it to 0.003 and back.
            caEffect.Offset = 0;
            blurFocus._Eyes = 10;
            // Starting focus values; during the first second BlurFocusEffect also writes _Size and
            // _Eyes every frame.
            blurFocus._Size = 2;
            Sequence sequence = DOTween.Sequence();
            StartCoroutine(BlurFocusEffect(blurFocus, 1, () =>
            {
                sequence.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 10, 0.7f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Sequence sequence2 = DOTween.Sequence();
                    sequence2.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 8, 0.5f).SetEase(Ease.Linear));
                    sequence2.Append(
                        DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 10, 0.5f).SetEase(Ease.Linear));
                    sequence2.Play();
                    sequence2.SetLoops(-1);
                }));
            }));
            DOTween.To(() => caEffect.Offset, x => caEffect.Offset = x, 0.001f, 0.6f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // This loop and the _Size loops carry no id, so DOTween.Kill calls by id in
                    // this class do not reach them.
                    Sequence sequence3 = DOTween.Sequence();
                    sequence3.Append(DOTween.To(() => caEffect.Offset, x => caEffect.Offset = x, 0.003f, 0.1f)
                        .SetEase(Ease.Linear));
                    sequence3.Append(DOTween.To(() => caEffect.Offset, x => caEffect.Offset = x, 0.001f, 0.1f)
                        .SetEase(Ease.Linear));
                    sequence3.Play();
                    sequence3.SetLoops(-1);
                });
            // The sequence first tweens _Size to 10 over 0.7 s and starts an endless 8-to-10 loop
            // when that ends, then tweens Red_R to 200 over 0.6 s with the default ease, so the
            // red change runs from 0.7 s to 1.3 s.
            sequence.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 10, 0.7f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Sequence sequence2 = DOTween.Sequence();
                sequence2.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 8, 0.5f).SetEase(Ease.Linear));
                sequence2.Append(DOTween.To(() => blurFocus._Size, x => blurFocus._Size = x, 10, 0.5f).SetEase(Ease.Linear));
                sequence2.Play();
                sequence2.SetLoops(-1);
            }));
            sequence.Append(DOTween.To(() => fullColorEffect.Red_R, x => fullColorEffect.Red_R = x, 200, 0.6f));
            sequence.Play();
        }
        
        /// <summary>
        /// 去除生日蛋糕摄像机效果
        /// </summary>
        public void RemoveCakeEffect()
        {
            // Destroys the three cake filters on the UI camera; each is fetched with
            // GetCameraEffectComponent, so a missing one is added first and then destroyed.
            FindCamera(CameraType.UI_CAMERA);
            Camera camera = cameras[0];
            CameraFilterPack_Blur_Focus blurFocus = GetCameraEffectComponent<CameraFilterPack_Blur_Focus>(camera);
            CameraFilterPack_Color_Chromatic_Aberration caEffect =
                GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera);
            CameraFilterPack_Colors_Adjust_FullColors fullColorEffect =
                GetCameraEffectComponent<CameraFilterPack_Colors_Adjust_FullColors>(camera);
            Destroy(blurFocus);
            Destroy(caEffect);
            Destroy(fullColorEffect);
        }
        
        /// <summary>
        /// Resets noise Fade to 0 and tweens it linearly to fade over duration; with the default
        /// duration of 0 the target is reached at once. The filter stays on until RemoveNoiseEffect
        /// or PlayNoiseEffect's delay turns it off.
        /// </summary>
        public void PlayNoise(float fade = 0.21f, float duration = 0, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_TV_Noise effect = GetCameraEffectComponent<CameraFilterPack_TV_Noise>(camera);
                effect.Fade = 0;
                DOTween.To(() => effect.Fade, x => effect.Fade = x, fade, duration).SetEase(Ease.Linear);
            }
        }
        
        public void RemoveNoiseEffect(CameraType cameraType = CameraType.UI_CAMERA, float delayTime = 0)
        {
            FindCamera(cameraType);
            // Kills a fade-out still running from an earlier call, so two tweens never drive Fade
            // at once and an old completion cannot disable the filter later.
            DOTween.Kill("RemoveNoiseEffect");
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_TV_Noise effect = GetCameraEffectComponent<CameraFilterPack_TV_Noise>(camera);
                // Fades from the current value, which GetCameraEffectComponent keeps, to 0 over
                // delayTime, then disables the filter rather than destroying it.
                DOTween.To(() => effect.Fade, x => effect.Fade = x, 0, delayTime).SetId("RemoveNoiseEffect").SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        effect.enabled = false;
                    });
            }
        }
        
        /// <summary>
        /// Tweens the earthquake filter's X and Y to 0 and Speed to 80 over duration, starting from
        /// whatever the component holds, which is how a shake set by PlayAlwaysShake dies down. The
        /// component stays on afterwards; RemoveShake destroys it. callback fires from the last
        /// camera's Speed tween.
        /// </summary>
        public void PlayShake(float duration = 1f, CameraType cameraType = CameraType.BOTH, UnityAction callback = null)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_FX_EarthQuake effect = GetCameraEffectComponent<CameraFilterPack_FX_EarthQuake>(camera);
                DOTween.To(() => effect.X, x => effect.X = x, 0, duration);
                DOTween.To(() => effect.Y, y => effect.Y = y, 0, duration);
                DOTween.To(() => effect.Speed, s => effect.Speed = s, 80, duration).OnComplete(() =>
                {
                    if (index == cameraCount - 1)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// Destroys the earthquake filter on each camera; a missing one is added and then destroyed
        /// in the same call.
        /// </summary>
        public void RemoveShake(CameraType cameraType = CameraType.BOTH)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<CameraFilterPack_FX_EarthQuake>(camera));
            }
        }
        
        /// <summary>
        /// Spot filter: Radius restarts at 1 and shrinks to radius over duration while Range tweens
        /// from its current value to range; with the defaults the spot closes from 1 to 0.17 in 1
        /// s. callback fires from the last camera's Radius tween.
        /// </summary>
        public void PlayGather(float radius = 0.17f, float range = 0.4f, float duration = 1f, CameraType cameraType = CameraType.UI_CAMERA, Util.NoneParamFunction callback = null)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_FX_Spot effect = GetCameraEffectComponent<CameraFilterPack_FX_Spot>(camera);
                effect.Radius = 1;
                DOTween.To(() => effect.Radius, x => effect.Radius = x, radius, duration).OnComplete(() =>
                {
                    if (index == cameraCount - 1)
                    {
                        callback?.Invoke();
                    }
                });
                DOTween.To(() => effect.Range, x => effect.Range = x, range, duration);
            }
        }
        
        /// <summary>
        /// Destroys the spot filter on each camera, ending a gather at once without a tween.
        /// </summary>
        public void RemoveGather(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Destroy(GetCameraEffectComponent<CameraFilterPack_FX_Spot>(cameras[i]));
            }
        }
        
        /// <summary>
        /// Sets blur-steam Radius and Quality at once, with no tween; the filter stays until
        /// RemoveBlurSteamEffect.
        /// </summary>
        public void PlayBlurSteamEffect(float radius = 0.05f, float quality = 0.56f, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Blur_Steam effect = GetCameraEffectComponent<CameraFilterPack_Blur_Steam>(camera);
                effect.Radius = radius;
                effect.Quality = quality;
            }
        }
        
        /// <summary>
        /// Same body as PlayBlurSteamEffect.
        /// </summary>
        public void AddBlurSteamEffect(float radius = 0.05f, float quality = 0.56f, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Blur_Steam effect = GetCameraEffectComponent<CameraFilterPack_Blur_Steam>(camera);
                effect.Radius = radius;
                effect.Quality = quality;
            }
        }

        /// <summary>
        /// Destroys the blur-steam filter on each camera, adding it first if it is missing.
        /// </summary>
        public void RemoveBlurSteamEffect(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<CameraFilterPack_Blur_Steam>(camera));
            }
        }
        
        /// <summary>
        /// Switches the scene to the fox look at once: saves ambient colour, the volume's profile
        /// and the main camera's fog settings, then applies a fixed ambient colour, the
        /// PostProcess/fox profile and fixed fog values. The saved fields are cleared first so a
        /// remove restores only what this call captured; a second fox Play call before a remove
        /// overwrites the saved originals with fox values. Needs a PostProcessVolume in the scene.
        /// </summary>
        public void PlayFoxEffect()
        {
            ambientOriginColor = RenderSettings.ambientSkyColor;
            originD2Fog = null;
            originD2FogEnable = false;
            d2FogInfo = null;
            originVolumetricFog = null;
            originVolumetricFogEnable = false;
            volumetricFogInfo = null;
            RenderSettings.ambientSkyColor = Util.GetColorFromString("#232323FF");
            var volume = FindObjectOfType<PostProcessVolume>();
            originProfile = volume.profile;
            volume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/fox");
            // Weight is set to 0 and then 1 in the same frame, so the volume ends fully weighted;
            // AsyncPlayFoxEffect instead tweens it up from 0.
            volume.weight = 0;
            volume.weight = 1;
            if (CameraManager.instance != null)
            {
                originVolumetricFog = CameraManager.instance.mainCamera.GetComponent<VolumetricFog>();
            }

            if (originVolumetricFog != null)
            {
                originVolumetricFogEnable = originVolumetricFog.enabled;
                originVolumetricFog.enabled = true;
                // Each field is copied before being overwritten so the remove methods can write it
                // back; m_Wind holds an object reference, so the saved value is the same Wind
                // object.
                volumetricFogInfo = new VolumetricFogInfo();
                volumetricFogInfo.m_NearClip = originVolumetricFog.m_NearClip;
                volumetricFogInfo.m_FarClipMax = originVolumetricFog.m_FarClipMax;
                volumetricFogInfo.m_ConstantFog = originVolumetricFog.m_ConstantFog;
                volumetricFogInfo.m_HeightFogAmount = originVolumetricFog.m_HeightFogAmount;
                volumetricFogInfo.m_HeightFogExponent = originVolumetricFog.m_HeightFogExponent;
                volumetricFogInfo.m_HeightFogOffset = originVolumetricFog.m_HeightFogOffset;
                volumetricFogInfo.m_NoiseFogAmount = originVolumetricFog.m_NoiseFogAmount;
                volumetricFogInfo.m_NoiseFogScale = originVolumetricFog.m_NoiseFogScale;
                volumetricFogInfo.m_Wind = originVolumetricFog.m_Wind;
                volumetricFogInfo.m_Anisotropy = originVolumetricFog.m_Anisotropy;
                volumetricFogInfo.m_GlobalDensityMult = originVolumetricFog.m_GlobalDensityMult;
                volumetricFogInfo.m_AmbientLightIntensity = originVolumetricFog.m_AmbientLightIntensity;
                // These writes apply only when the main camera has a VolumetricFog.
                originVolumetricFog.m_NearClip = 6.7f;
                originVolumetricFog.m_FarClipMax = 701.46f;
                originVolumetricFog.m_ConstantFog = 0;
                originVolumetricFog.m_HeightFogAmount = 12;
                originVolumetricFog.m_HeightFogExponent = 0.5f;
                originVolumetricFog.m_HeightFogOffset = 2;
                originVolumetricFog.m_NoiseFogAmount = 1;
                originVolumetricFog.m_NoiseFogScale = 0.18f;
                // Takes the first Wind found in the scene, or null when there is none.
                originVolumetricFog.m_Wind = FindObjectOfType<Wind>();
                originVolumetricFog.m_Anisotropy = 0.837f;
                originVolumetricFog.m_GlobalDensityMult = 1;
                originVolumetricFog.m_AmbientLightIntensity = 1;
            }
            if (CameraManager.instance != null)
            {
                originD2Fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();
                if (originD2Fog != null)
                {
                    originD2FogEnable = originD2Fog.enabled;
                    originD2Fog.enabled = true;
                    d2FogInfo = new D2FogInfo();
                    d2FogInfo.CamTransform = originD2Fog.CamTransform;
                    d2FogInfo.CameraSpeedMultiplier = originD2Fog.CameraSpeedMultiplier;
                    d2FogInfo.Size = originD2Fog.Size;
                    d2FogInfo.HorizontalSpeed = originD2Fog.HorizontalSpeed;
                    d2FogInfo.VerticalSpeed = originD2Fog.VerticalSpeed;
                    d2FogInfo.Density = originD2Fog.Density;
                    // Indexes 0 to 2 of fadeParametersX and fadeParametersY on both the component
                    // and the D2FogInfo, so each array needs at least three entries.
                    d2FogInfo.fadeParametersX[0] = originD2Fog.fadeParametersX[0];
                    d2FogInfo.fadeParametersX[1] = originD2Fog.fadeParametersX[1];
                    d2FogInfo.fadeParametersX[2] = originD2Fog.fadeParametersX[2];
                    d2FogInfo.fadeParametersY[0] = originD2Fog.fadeParametersY[0];
                    d2FogInfo.fadeParametersY[1] = originD2Fog.fadeParametersY[1];
                    d2FogInfo.fadeParametersY[2] = originD2Fog.fadeParametersY[2];
                    // These writes apply only when the main camera has a D2FogsNoiseTexPE.
                    originD2Fog.CamTransform = CameraManager.instance.mainCamera.transform;
                    originD2Fog.CameraSpeedMultiplier = 1;
                    originD2Fog.Size = 4;
                    originD2Fog.HorizontalSpeed = 0.005f;
                    originD2Fog.VerticalSpeed = 0.005f;
                    originD2Fog.Density = 0.3f;
                    originD2Fog.fadeParametersX[0] = 0.5f;
                    originD2Fog.fadeParametersX[1] = 0;
                    originD2Fog.fadeParametersX[2] = 1;
                    originD2Fog.fadeParametersY[0] = 0.5f;
                    originD2Fog.fadeParametersY[1] = 0;
                    originD2Fog.fadeParametersY[2] = 1;
                }
            }
        }
        
        /// <summary>
        /// Asynchronous form of PlayFoxEffect that also handles sound: it stops the current music,
        /// plays two effects through SoundManager, saves and overwrites the same settings, then
        /// awaits a linear tween of the volume weight from 0 to 1 over changeTime, so the fox
        /// profile fades in; with the default 1.2 s the weight is 0.5 at 0.6 s.
        /// </summary>
        public async UniTask AsyncPlayFoxEffect(float changeTime = 1.2f)
        {
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/kbyuezz", true);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/biandhm");
            
            ambientOriginColor = RenderSettings.ambientSkyColor;
            originD2Fog = null;
            originD2FogEnable = false;
            d2FogInfo = null;
            originVolumetricFog = null;
            originVolumetricFogEnable = false;
            volumetricFogInfo = null;
            RenderSettings.ambientSkyColor = Util.GetColorFromString("#232323FF");
            var volume = FindObjectOfType<PostProcessVolume>();
            originProfile = volume.profile;
            volume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/fox");
            // Weight drops to 0 in the same frame as the profile swap, so the fox profile starts
            // unseen and appears only through the awaited tween.
            volume.weight = 0;
            if (CameraManager.instance != null)
            {
                originVolumetricFog = CameraManager.instance.mainCamera.GetComponent<VolumetricFog>();
            }

            if (originVolumetricFog != null)
            {
                originVolumetricFogEnable = originVolumetricFog.enabled;
                originVolumetricFog.enabled = true;
                volumetricFogInfo = new VolumetricFogInfo();
                volumetricFogInfo.m_NearClip = originVolumetricFog.m_NearClip;
                volumetricFogInfo.m_FarClipMax = originVolumetricFog.m_FarClipMax;
                volumetricFogInfo.m_ConstantFog = originVolumetricFog.m_ConstantFog;
                volumetricFogInfo.m_HeightFogAmount = originVolumetricFog.m_HeightFogAmount;
                volumetricFogInfo.m_HeightFogExponent = originVolumetricFog.m_HeightFogExponent;
                volumetricFogInfo.m_HeightFogOffset = originVolumetricFog.m_HeightFogOffset;
                volumetricFogInfo.m_NoiseFogAmount = originVolumetricFog.m_NoiseFogAmount;
                volumetricFogInfo.m_NoiseFogScale = originVolumetricFog.m_NoiseFogScale;
                volumetricFogInfo.m_Wind = originVolumetricFog.m_Wind;
                volumetricFogInfo.m_Anisotropy = originVolumetricFog.m_Anisotropy;
                volumetricFogInfo.m_GlobalDensityMult = originVolumetricFog.m_GlobalDensityMult;
                volumetricFogInfo.m_AmbientLightIntensity = originVolumetricFog.m_AmbientLightIntensity;
                originVolumetricFog.m_NearClip = 6.7f;
                originVolumetricFog.m_FarClipMax = 701.46f;
                originVolumetricFog.m_ConstantFog = 0;
                originVolumetricFog.m_HeightFogAmount = 12;
                originVolumetricFog.m_HeightFogExponent = 0.5f;
                originVolumetricFog.m_HeightFogOffset = 2;
                originVolumetricFog.m_NoiseFogAmount = 1;
                originVolumetricFog.m_NoiseFogScale = 0.18f;
                originVolumetricFog.m_Wind = FindObjectOfType<Wind>();
                originVolumetricFog.m_Anisotropy = 0.837f;
                originVolumetricFog.m_GlobalDensityMult = 1;
                originVolumetricFog.m_AmbientLightIntensity = 1;
            }
            if (CameraManager.instance != null)
            {
                originD2Fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();
                if (originD2Fog != null)
                {
                    originD2FogEnable = originD2Fog.enabled;
                    originD2Fog.enabled = true;
                    d2FogInfo = new D2FogInfo();
                    d2FogInfo.CamTransform = originD2Fog.CamTransform;
                    d2FogInfo.CameraSpeedMultiplier = originD2Fog.CameraSpeedMultiplier;
                    d2FogInfo.Size = originD2Fog.Size;
                    d2FogInfo.HorizontalSpeed = originD2Fog.HorizontalSpeed;
                    d2FogInfo.VerticalSpeed = originD2Fog.VerticalSpeed;
                    d2FogInfo.Density = originD2Fog.Density;
                    d2FogInfo.fadeParametersX[0] = originD2Fog.fadeParametersX[0];
                    d2FogInfo.fadeParametersX[1] = originD2Fog.fadeParametersX[1];
                    d2FogInfo.fadeParametersX[2] = originD2Fog.fadeParametersX[2];
                    d2FogInfo.fadeParametersY[0] = originD2Fog.fadeParametersY[0];
                    d2FogInfo.fadeParametersY[1] = originD2Fog.fadeParametersY[1];
                    d2FogInfo.fadeParametersY[2] = originD2Fog.fadeParametersY[2];
                    originD2Fog.CamTransform = CameraManager.instance.mainCamera.transform;
                    originD2Fog.CameraSpeedMultiplier = 1;
                    originD2Fog.Size = 4;
                    originD2Fog.HorizontalSpeed = 0.005f;
                    originD2Fog.VerticalSpeed = 0.005f;
                    originD2Fog.Density = 0.3f;
                    originD2Fog.fadeParametersX[0] = 0.5f;
                    originD2Fog.fadeParametersX[1] = 0;
                    originD2Fog.fadeParametersX[2] = 1;
                    originD2Fog.fadeParametersY[0] = 0.5f;
                    originD2Fog.fadeParametersY[1] = 0;
                    originD2Fog.fadeParametersY[2] = 1;
                }
            }
            
            // The await ends when the weight tween completes, so callers resume with the fox look
            // fully applied.
            await DOTween.To(() => volume.weight, x => volume.weight = x, 1, changeTime).SetEase(Ease.Linear);
        }
        
        /// <summary>
        /// Writes back what a fox Play method saved. The D2 fog, the volume's profile at weight 1
        /// and the ambient colour are restored in this call; the volumetric fog is restored in the
        /// completion of a zero-duration tween. The looping fox sound gets 0 and 1 with a linear
        /// ease through SoundManager.ChangeEffectVolume and is stopped from that call's completion
        /// lambda.
        /// </summary>
        public void RemoveFoxEffect()
        {
            if (originVolumetricFog != null)
            {
                // Density is first sent to 0 by a zero-duration tween, and the saved fields, with
                // density written last, are put back in its completion.
                DOTween.To(() => originVolumetricFog.m_GlobalDensityMult,
                        x => originVolumetricFog.m_GlobalDensityMult = x, 0, 0)
                    .OnComplete(() =>
                    {
                        if (volumetricFogInfo != null)
                        {
                            originVolumetricFog.enabled = originVolumetricFogEnable;
                            originVolumetricFog.m_NearClip = volumetricFogInfo.m_NearClip;
                            originVolumetricFog.m_FarClipMax = volumetricFogInfo.m_FarClipMax;
                            originVolumetricFog.m_ConstantFog = volumetricFogInfo.m_ConstantFog;
                            originVolumetricFog.m_HeightFogAmount = volumetricFogInfo.m_HeightFogAmount;
                            originVolumetricFog.m_HeightFogExponent = volumetricFogInfo.m_HeightFogExponent;
                            originVolumetricFog.m_HeightFogOffset = volumetricFogInfo.m_HeightFogOffset;
                            originVolumetricFog.m_NoiseFogAmount = volumetricFogInfo.m_NoiseFogAmount;
                            originVolumetricFog.m_NoiseFogScale = volumetricFogInfo.m_NoiseFogScale;
                            originVolumetricFog.m_Wind = volumetricFogInfo.m_Wind;
                            originVolumetricFog.m_Anisotropy = volumetricFogInfo.m_Anisotropy;
                            originVolumetricFog.m_AmbientLightIntensity = volumetricFogInfo.m_AmbientLightIntensity;
                            originVolumetricFog.m_GlobalDensityMult = volumetricFogInfo.m_GlobalDensityMult;
                        }
                    });
            }
            // Keyed on d2FogInfo, which the Play methods set only together with a non-null
            // originD2Fog, so originD2Fog can be dereferenced here.
            if (d2FogInfo != null)
            {
                originD2Fog.enabled = originD2FogEnable;
                originD2Fog.CamTransform = d2FogInfo.CamTransform;
                originD2Fog.CameraSpeedMultiplier = d2FogInfo.CameraSpeedMultiplier;
                originD2Fog.Size = d2FogInfo.Size;
                originD2Fog.HorizontalSpeed = d2FogInfo.HorizontalSpeed;
                originD2Fog.VerticalSpeed = d2FogInfo.VerticalSpeed;
                originD2Fog.Density = d2FogInfo.Density;
                originD2Fog.fadeParametersX[0] = d2FogInfo.fadeParametersX[0];
                originD2Fog.fadeParametersX[1] = d2FogInfo.fadeParametersX[1];
                originD2Fog.fadeParametersX[2] = d2FogInfo.fadeParametersX[2];
                originD2Fog.fadeParametersY[0] = d2FogInfo.fadeParametersY[0];
                originD2Fog.fadeParametersY[1] = d2FogInfo.fadeParametersY[1];
                originD2Fog.fadeParametersY[2] = d2FogInfo.fadeParametersY[2];
            }
            PostProcessVolume volume = FindObjectOfType<PostProcessVolume>();
            // Weight returns to 1 for the original profile, whatever value a fox fade left behind.
            volume.weight = 1;
            volume.profile = originProfile;
            RenderSettings.ambientSkyColor = ambientOriginColor;
            SoundManager.instance.ChangeEffectVolume("Music/3 ChapterThree/Section 1/kbyuezz", 0, 1, () =>
            {
                SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/kbyuezz");
            }, Ease.Linear);
        }
        
        /// <summary>
        /// Fades the fox profile out before restoring: the volume weight tweens to 0 over removTime
        /// and is awaited, and only then is the original profile put back at weight 1, so the swap
        /// is not visible mid-fade. Ambient colour and fog are then restored as in RemoveFoxEffect;
        /// the fox sound is not touched here.
        /// </summary>
        public async UniTask AsyncRemoveFoxEffect(float removTime = 1.2f)
        {
            var volume = FindObjectOfType<PostProcessVolume>();
            await DOTween.To(() => volume.weight, x => volume.weight = x, 0, removTime).SetEase(Ease.Linear);
            volume.profile = originProfile;
            volume.weight = 1;
            RenderSettings.ambientSkyColor = ambientOriginColor;
            if (originVolumetricFog != null)
            {
                DOTween.To(() => originVolumetricFog.m_GlobalDensityMult,
                        x => originVolumetricFog.m_GlobalDensityMult = x, 0, 0)
                    .OnComplete(() =>
                    {
                        if (volumetricFogInfo != null)
                        {
                            originVolumetricFog.enabled = originVolumetricFogEnable;
                            originVolumetricFog.m_NearClip = volumetricFogInfo.m_NearClip;
                            originVolumetricFog.m_FarClipMax = volumetricFogInfo.m_FarClipMax;
                            originVolumetricFog.m_ConstantFog = volumetricFogInfo.m_ConstantFog;
                            originVolumetricFog.m_HeightFogAmount = volumetricFogInfo.m_HeightFogAmount;
                            originVolumetricFog.m_HeightFogExponent = volumetricFogInfo.m_HeightFogExponent;
                            originVolumetricFog.m_HeightFogOffset = volumetricFogInfo.m_HeightFogOffset;
                            originVolumetricFog.m_NoiseFogAmount = volumetricFogInfo.m_NoiseFogAmount;
                            originVolumetricFog.m_NoiseFogScale = volumetricFogInfo.m_NoiseFogScale;
                            originVolumetricFog.m_Wind = volumetricFogInfo.m_Wind;
                            originVolumetricFog.m_Anisotropy = volumetricFogInfo.m_Anisotropy;
                            originVolumetricFog.m_AmbientLightIntensity = volumetricFogInfo.m_AmbientLightIntensity;
                            originVolumetricFog.m_GlobalDensityMult = volumetricFogInfo.m_GlobalDensityMult;
                        }
                    });
            }
            if (d2FogInfo != null)
            {
                originD2Fog.enabled = originD2FogEnable;
                originD2Fog.CamTransform = d2FogInfo.CamTransform;
                originD2Fog.CameraSpeedMultiplier = d2FogInfo.CameraSpeedMultiplier;
                originD2Fog.Size = d2FogInfo.Size;
                originD2Fog.HorizontalSpeed = d2FogInfo.HorizontalSpeed;
                originD2Fog.VerticalSpeed = d2FogInfo.VerticalSpeed;
                originD2Fog.Density = d2FogInfo.Density;
                originD2Fog.fadeParametersX[0] = d2FogInfo.fadeParametersX[0];
                originD2Fog.fadeParametersX[1] = d2FogInfo.fadeParametersX[1];
                originD2Fog.fadeParametersX[2] = d2FogInfo.fadeParametersX[2];
                originD2Fog.fadeParametersY[0] = d2FogInfo.fadeParametersY[0];
                originD2Fog.fadeParametersY[1] = d2FogInfo.fadeParametersY[1];
                originD2Fog.fadeParametersY[2] = d2FogInfo.fadeParametersY[2];
            }
        }
        
        /// <summary>
        /// Endless chromatic-aberration wobble tagged PlayDoubleImage: a zero-duration tween sets
        /// Offset to startOffset, then a looping sequence moves it to rightOffset and to leftOffset
        /// over duration each, so one cycle takes twice duration; with the defaults it swings
        /// between -0.0137 and -0.02 every 2 s. The RemoveDoubleImage overloads kill it by that id.
        /// </summary>
        public void PlayDoubleImage(float duration = 1f, float startOffset = -0.02f, float rightOffset = -0.0137f, float leftOffset = -0.02f, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Color_Chromatic_Aberration effect = GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera);
                DOTween.To(() => effect.Offset, x => effect.Offset = x, startOffset, 0);
                var tweenerCore1 = DOTween.To(() => effect.Offset, x => effect.Offset = x, rightOffset, duration);
                var tweenerCore2 = DOTween.To(() => effect.Offset, x => effect.Offset = x, leftOffset, duration);
                var sequence = DOTween.Sequence();
                sequence.SetId("PlayDoubleImage");
                sequence.Append(tweenerCore1);
                sequence.Append(tweenerCore2);
                sequence.SetLoops(-1);
            }
        }
        
        /// <summary>
        /// With only a cameraType argument, C# overload resolution picks this overload over the one
        /// with delayTime, because that one would need its default filled in; this version destroys
        /// the filter at once.
        /// </summary>
        public void RemoveDoubleImage(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            DOTween.Kill("PlayDoubleImage");
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera));
            }
        }
        
        /// <summary>
        /// Chosen only when delayTime is passed explicitly; after killing the loop it tweens Offset
        /// from its current value to 0 over delayTime with the default ease, then destroys the
        /// filter.
        /// </summary>
        public void RemoveDoubleImage(CameraType cameraType, float delayTime = 1)
        {
            FindCamera(cameraType);
            DOTween.Kill("PlayDoubleImage");
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Color_Chromatic_Aberration effect = GetCameraEffectComponent<CameraFilterPack_Color_Chromatic_Aberration>(camera);
                DOTween.To(() => effect.Offset, x => effect.Offset = x, 0, delayTime).OnComplete(() =>
                {
                    Destroy(effect);
                });
            }
        }
        
        /// <summary>
        /// Tweens the blur-hole Size and _Radius from their current values to the targets; the
        /// default duration 0 applies them at once. The filter stays until RemoveRadialBlur.
        /// </summary>
        public void PlayRadialBlur(float size = 12f, float radius = 0.35f, float duration = 0f, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Blur_BlurHole effect = GetCameraEffectComponent<CameraFilterPack_Blur_BlurHole>(camera);
                DOTween.To(() => effect.Size, x => effect.Size = x, size, duration);
                DOTween.To(() => effect._Radius, x => effect._Radius = x, radius, duration);
            }
        }
        
        /// <summary>
        /// Destroys the blur-hole filter on each camera, adding it first if missing.
        /// </summary>
        public void RemoveRadialBlur(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<CameraFilterPack_Blur_BlurHole>(camera));
            }
        }

        /// <summary>
        /// Vignette blink on the first Beautify for cameraType, awaiting the blink tween from
        /// startBlink to endBlink over blinkTime. colorAlpha is on a 0 to 255 scale over a grey of
        /// 76/255 per channel: 255 gives alpha 1, 51 gives 0.2.
        /// </summary>
        public async UniTask PlaySquintEffectOnly(float startBlink, float endBlink, float blinkTime, float colorAlpha, Vector2 center, CameraType cameraType = CameraType.UI_CAMERA)
        {
            // Goes through GameController.manager.cameraEffect rather than this instance, so the
            // cameras list refilled is that object's.
            var squint = GameController.manager.cameraEffect.FindCameraBeautify(cameraType)[0];
            squint.vignetting = true;
            squint.vignettingColor = new Color(76f / 255f, 76f / 255f, 76f / 255f, colorAlpha / 255f);
            squint.vignettingCenter = center;
            squint.vignettingBlink = startBlink;
            await DOTween.To(() => squint.vignettingBlink, x => squint.vignettingBlink = x, endBlink, blinkTime).SetEase(Ease.Linear);
        }
        
        /// <summary>
        /// Squint look via Beautify. With isStart true it first resets blur, vignette and colour
        /// settings so the tweens start from known values; otherwise they continue from whatever
        /// the component holds, letting a later call squint further or open again. Three tweens
        /// then run side by side: vignettingBlink to squintRange over squintTime (callback fires on
        /// this one), blurIntensity over blurTime, and the vignette colour to alpha colorAlpha/255
        /// over alphaTime.
        /// </summary>
        public void PlaySquintEffect(bool isStart, float squintRange = 0.64f, float squintTime = 1f, float blurIntensity = 0.65f, float blurTime = 1f, float colorAlpha = 0f, float alphaTime = 0.5f, Util.NoneParamFunction callback = null, CameraType cameraType = CameraType.UI_CAMERA)
        {
            var squint = GameController.manager.cameraEffect.FindCameraBeautify(cameraType)[0];
            if (isStart)
            {
                squint.blur = true;
                squint.blurIntensity = 0;
                squint.vignettingCenter = new Vector2(0.4f, 0.58f);
                squint.vignetting = true;
                squint.sharpen = 0;
                squint.daltonize = 0;
                squint.contrast = 1;
                squint.brightness = 1;
                squint.saturate = 0;
                squint.vignettingColor = new Color(76 / 255f, 76 / 255f, 76 / 255f, 0);
                maskImage.DOFade(0, 0);
            }

            DOTween.To(() => squint.vignettingBlink, x => squint.vignettingBlink = x, squintRange, squintTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                callback?.Invoke();
            });
            DOTween.To(() => squint.blurIntensity, x => squint.blurIntensity = x, blurIntensity, blurTime).SetEase(Ease.Linear);
            // The colour tween moves all four channels, but after an isStart reset only alpha
            // differs between start and target.
            DOTween.To(() => squint.vignettingColor, x => squint.vignettingColor = x, new Color(76 / 255f, 76 / 255f, 76 / 255f, colorAlpha / 255f), alphaTime);
        }
        
        /// <summary>
        /// Turns Beautify blur on at startBlur immediately, with no tween and no later removal.
        /// </summary>
        public void AddBlurEffect(float startBlur, CameraType cameraType = CameraType.UI_CAMERA)
        {
            var squint = GameController.manager.cameraEffect.FindCameraBeautify(cameraType)[0];
            squint.blur = true;
            squint.blurIntensity = startBlur;
        }
        
        /// <summary>
        /// Sets blur to startBlur, then tweens it linearly to endBlur over blurTime; with
        /// isRemoveBeautify true the whole Beautify component is destroyed on completion, which
        /// also drops any vignette or tint it held.
        /// </summary>
        public void PlayBlurEffect(float startBlur, float endBlur, float blurTime, bool isRemoveBeautify = true, CameraType cameraType = CameraType.UI_CAMERA)
        {
            var squint = GameController.manager.cameraEffect.FindCameraBeautify(cameraType)[0];
            squint.blur = true;
            squint.blurIntensity = startBlur;
            DOTween.To(() => squint.blurIntensity, x => squint.blurIntensity = x, endBlur, blurTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (isRemoveBeautify)
                {
                    // Clears the Beautify on the cameras of the given cameraType.
                    RemoveBeautifyEffect(cameraType);
                }
            });
        }
        
        /// <summary>
        /// Destroys Beautify on every camera of cameraType, removing blur, vignette and tint
        /// together; a missing one is added and then destroyed.
        /// </summary>
        public void RemoveBeautifyEffect(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<Beautify>(camera));
            }
        }
        
        /// <summary>
        /// Sets noise Fade at once, without the ramp PlayNoise uses. A negative durationTime leaves
        /// the noise on and never calls action; otherwise each camera's filter is disabled in a
        /// lambda given to Util.DelayExecuteWithSecond with durationTime, and action runs only from
        /// the last camera's lambda.
        /// </summary>
        public void PlayNoiseEffect(float durationTime, float fade = 0.01f, CameraType cameraType = CameraType.BOTH, UnityAction action = null)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                int index = i;
                CameraFilterPack_TV_Noise effect = GetCameraEffectComponent<CameraFilterPack_TV_Noise>(camera);
                effect.Fade = fade;
                if (durationTime < 0)
                {
                    continue;
                }
                
                Util.DelayExecuteWithSecond(durationTime, () =>
                    {
                        effect.enabled = false;
                        if (index == cameraCount - 1)
                        {
                            action?.Invoke();
                        }
                    });
            }
        }
        /// <summary>
        /// Frame-by-frame narrowing of the focus blur on scaled Time.time: with t the elapsed
        /// fraction, _Size = 0.2 + 9.8·t² and _Eyes = 64 − 54·t², so the change starts slowly and
        /// speeds up; at t = 0.5 Size is 2.65 and Eyes 50.5. onComplete runs once elapsed time
        /// exceeds duration, on the frame after the last write.
        /// </summary>
        private IEnumerator BlurFocusEffect(CameraFilterPack_Blur_Focus effect, float duration, System.Action onComplete = null)
        {
            var startTime = Time.time;
            while (Time.time - startTime <= duration) {
                var t = Mathf.Clamp01((Time.time - startTime) / duration);
                effect._Size = Mathf.Lerp(0.2f, 10f, Mathf.Pow(t, 2f));
                effect._Eyes = Mathf.Lerp(64f, 10f, Mathf.Pow(t, 2f));
                // Yielding null resumes next frame; the first pass runs inside StartCoroutine
                // before it returns.
                yield return null;
            }
            onComplete?.Invoke();
        }
        
        /// <summary>
        /// Inverts colours at full _Fade on each camera and, in the lambda given to
        /// Util.DelayExecuteWithSecond with duration, invokes callbcak and destroys the filter.
        /// There is no last-camera check, so with BOTH the callback runs once per camera.
        /// </summary>
        public void PlayInverseEffect(float duration = 1, Util.NoneParamFunction callbcak = null, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_Color_Invert effect = GetCameraEffectComponent<CameraFilterPack_Color_Invert>(camera);
                effect._Fade = 1;
                Util.DelayExecuteWithSecond(duration, () =>
                {
                    callbcak?.Invoke();
                    Destroy(effect);
                });
            }
        }

        /// <summary>
        /// Sets a steady earthquake shake with no tween and no end; PlayShake can tween it down and
        /// RemoveShake destroys it.
        /// </summary>
        public void PlayAlwaysShake(float xShark = 0.004f, float yShark = 0.004f, float speed = 40, CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                CameraFilterPack_FX_EarthQuake effect = GetCameraEffectComponent<CameraFilterPack_FX_EarthQuake>(camera);
                effect.X = xShark;
                effect.Y = yShark;
                effect.Speed = speed;
            }
        }
        
        /// <summary>
        /// Tints the first Beautify for cameraType; ResetScreenColor removes the tint by destroying
        /// that component.
        /// </summary>
        public void ChangeScreenColor(Color color, CameraType cameraType = CameraType.UI_CAMERA)
        {
            var beaut = GameController.manager.cameraEffect.FindCameraBeautify(cameraType)[0];
            beaut.tintColor = color;
        }
        
        /// <summary>
        /// Same body as RemoveBeautifyEffect: destroying Beautify clears the tint and also any blur
        /// or vignette set through it, on every camera of cameraType.
        /// </summary>
        public void ResetScreenColor(CameraType cameraType = CameraType.UI_CAMERA)
        {
            FindCamera(cameraType);
            int cameraCount = cameras.Count;
            for (int i = 0; i < cameraCount; i++)
            {
                Camera camera = cameras[i];
                Destroy(GetCameraEffectComponent<Beautify>(camera));
            }
        }
    }
}
