/*
 * Plays background music, sound effects and voice dubs, and records music and looping-effect state
 * in GameController.manager.envInfo.musicInfo. Effects and dubs take objects from the
 * "MusicEffect" pool and are tracked by name in effectAudioSourceDict and dubAudioSourceDict. They
 * go back to the pool through a stop call or through a realtime delay equal to the clip length.
 * The volumes given to the methods are percents multiplied by the matching settingInfo volume. The
 * Update methods reapply that product after settings change, skipping sources that are mid-fade.
 * The async methods share one isAsyncWaiting flag: each clears it at the start and awaits it being
 * set again.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// The first instance is kept across scene loads; any later duplicate destroys its own
    /// GameObject.
    /// </summary>
    public static SoundManager instance;
    /// <summary>
    /// Keyed by effect name. Playing the same name again replaces the entry with the new source.
    /// </summary>
    public Dictionary<string, SoundInfo> effectAudioSourceDict = new Dictionary<string, SoundInfo>();
    public Dictionary<string, SoundInfo> dubAudioSourceDict = new Dictionary<string, SoundInfo>();
    public AudioSource musicAudio;
    /// <summary>
    /// The music percent before the settings factor is applied. It is reapplied by
    /// UpdateMusicVolume.
    /// </summary>
    private float musicVolumePercent;
    /// <summary>
    /// While true, SetMusicVolume and UpdateMusicVolume do nothing, so a running fade is not
    /// overridden.
    /// </summary>
    private bool isMusicFadingVolume;
    /// <summary>
    /// Shared by every async method, so any completion that sets it also releases every other call
    /// waiting at that moment.
    /// </summary>
    private bool isAsyncWaiting;
    //异步音乐切换
    private TweenerCore<float, float, FloatOptions> musicChangeTween;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void PlayMusic(string musicName, float minVolume = 1)
    {
        // When the same clip is already playing, it is not restarted, and the volume and recorded
        // state stay unchanged.
        if (musicAudio.clip != null && musicAudio.clip.name == musicName && musicAudio.isPlaying)
        {
            return;
        }
        musicAudio.clip = QA.resourceMan.GetResource<AudioClip>(musicName);
        musicAudio.loop = true;
        musicAudio.Play();

        // For example, minVolume 0.5 with musicVolume 0.8 gives 0.4.
        musicAudio.volume = minVolume * GameController.manager.settingInfo.musicVolume;
        GameController.manager.envInfo.musicInfo.backgroundMusic = musicName;
        GameController.manager.envInfo.musicInfo.backgroundBaseVolume = minVolume;
        musicVolumePercent = minVolume;
    }

    public void SetMusicVolume(float volume)
    {
        // Sets the raw volume with no settings factor. For example, SetMusicVolume(0.5) with
        // musicVolume 0.8 plays at 0.5 until UpdateMusicVolume changes it to 0.4.
        if (isMusicFadingVolume) return;
        musicVolumePercent = volume;
        musicAudio.volume = musicVolumePercent;
    }

    public void ChangeMusicVolume(float volume, float time, Util.NoneParamFunction callback = null)
    {
        isMusicFadingVolume = true;
        if (musicChangeTween != null)
        {
            // A killed tween's OnComplete does not run, so the fading flag stays set until the new
            // tween completes.
            musicChangeTween.Kill();
        }
        // Tweens from the current volume to volume × musicVolume over time seconds. The percent is
        // stored only on completion.
        musicChangeTween = DOTween.To(() => musicAudio.volume, x => musicAudio.volume = x, volume * GameController.manager.settingInfo.musicVolume, time).OnComplete(() =>
        {
            isMusicFadingVolume = false;
            musicVolumePercent = volume;
            callback?.Invoke();
        });
        GameController.manager.envInfo.musicInfo.backgroundFadeTime = time;
        GameController.manager.envInfo.musicInfo.backgroundFadeVolume = volume;
    }

    public async UniTask AsyncChangeMusicVolume(float volumePercent, float time)
    {
        // Cleared before the tween starts so the await below waits for this fade.
        isAsyncWaiting = false;
        isMusicFadingVolume = true;
        if (musicChangeTween != null)
        {
            musicChangeTween.Kill();
        }
        musicChangeTween = DOTween.To(() => musicAudio.volume, x => musicAudio.volume = x, volumePercent * GameController.manager.settingInfo.musicVolume, time).OnComplete(() =>
        {
            isMusicFadingVolume = false;
            isAsyncWaiting = true;
            musicVolumePercent = volumePercent;
        });
        GameController.manager.envInfo.musicInfo.backgroundFadeTime = time;
        GameController.manager.envInfo.musicInfo.backgroundFadeVolume = volumePercent;
        // If this tween is killed by a later fade, this await resumes only when some later
        // completion sets the flag.
        await UniTask.WaitUntil(() => { return isAsyncWaiting; });
    }

    public void UpdateMusicVolume(float originMusicVolume)
    {
        if (isMusicFadingVolume) return;
        // Recomputes the volume from the stored percent and the current setting, so a changed
        // music setting takes effect.
        musicAudio.volume = musicVolumePercent * GameController.manager.settingInfo.musicVolume;
    }

    public void StopMusic()
    {
        if (musicAudio == null)
        {
            return;
        }
        musicAudio.Stop();
        musicAudio.clip = null;
    }

    public void PlayEffect(string effectName, bool loop = false, float volumePercent = 1, float time = 0f, Util.NoneParamFunction callback = null)
    {
        AudioSource effectAudio = ObjectPool.instance.GetItem("MusicEffect").GetComponent<AudioSource>();
        effectAudio.clip = QA.resourceMan.GetResource<AudioClip>(effectName);
        float length = 0.5f;
        // When the clip is missing, the callback still runs at once and the pooled object goes
        // straight back.
        if (effectAudio.clip == null)
        {
            callback?.Invoke();
            ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
            return;
        }
        // Position, loop, pitch and spatialBlend are reset because the pooled object may carry a
        // previous user's settings, such as 3D settings from ChangeEffectTypeTo3D.
        effectAudio.transform.position = Vector3.zero;
        effectAudio.loop = loop;
        effectAudio.pitch = 1;
        effectAudio.spatialBlend = 0f;
        effectAudio.Play();
        effectAudio.volume = volumePercent * GameController.manager.settingInfo.effectVolume;
        effectAudioSourceDict[effectName] = new SoundInfo(effectAudio, false, volumePercent);
        // The source and clip are known to be non-null at this point, so this is the clip length.
        length = effectAudio && effectAudio.clip ? effectAudio.clip.length : 1f;
        //frame等待2帧，防止因切换场景导致协程被停止
        Util.DelayExecuteWithFrame(2, () =>
        {
            // Looping effects are never returned automatically; they stay tracked until StopEffect
            // or StopAllEffect.
            if (!loop)
            {
                // The delay is hosted on the pooled object's own MusicEffect component.
                Util.DelayExecuteWithSecondsRealtimeByMono(effectAudio.GetComponent<MusicEffect>(), length, () =>
                {
                    if (callback != null)
                    {
                        // The callback fires time seconds after the clip ends. For example, a 2 s
                        // clip with time 0.5 fires about 2.5 s after the delay begins.
                        Util.DelayExecuteWithSecondsRealtime(time, () =>
                        {
                            callback?.Invoke();
                        });
                    }
                    effectAudioSourceDict.Remove(effectName);
                    ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
                });
            }
        });
    }

    /// <summary>
    /// Behaves like PlayEffect, but instead of a callback the returned task completes after the
    /// clip plus time seconds.
    /// </summary>
    public async UniTask AsyncPlayEffect(string effectName, bool loop = false, float volumePercent = 1, float time = 0f)
    {
        isAsyncWaiting = false;
        AudioSource effectAudio = ObjectPool.instance.GetItem("MusicEffect").GetComponent<AudioSource>();
        effectAudio.clip = QA.resourceMan.GetResource<AudioClip>(effectName);
        float length = 0.5f;
        // A missing clip returns at once without waiting.
        if (effectAudio.clip == null)
        {
            ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
            return;
        }
        effectAudio.transform.position = Vector3.zero;
        effectAudio.loop = loop;
        effectAudio.spatialBlend = 0f;
        effectAudio.Play();
        effectAudio.volume = volumePercent * GameController.manager.settingInfo.effectVolume;

        effectAudioSourceDict[effectName] = new SoundInfo(effectAudio, false, volumePercent);
        length = effectAudio && effectAudio.clip ? effectAudio.clip.length : 1f;
        //frame等待2帧，防止因切换场景导致协程被停止
        Util.DelayExecuteWithFrame(2, () =>
        {
            if (!loop)
            {
                Util.DelayExecuteWithSecondsRealtimeByMono(effectAudio.GetComponent<MusicEffect>(), length, () =>
                {
                    // The flag is set time seconds after the clip ends, while the source goes back
                    // to the pool immediately.
                    Util.DelayExecuteWithSecondsRealtime(time, () =>
                    {
                        isAsyncWaiting = true;
                    });

                    effectAudioSourceDict.Remove(effectName);
                    ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
                });
            }
        });

        await UniTask.WaitUntil(() => { return isAsyncWaiting; });
    }

    public bool IsEffectPlaying(string effectName)
    {
        // True from play until the entry is removed by a stop or by the automatic return.
        return effectAudioSourceDict.ContainsKey(effectName);
    }

    public void ChangeEffectVolume(string effectName, float volume, float time = 0, Util.NoneParamFunction callback = null, Ease ease = Ease.Linear)
    {
        // Unknown or finished effects are ignored.
        if (!effectAudioSourceDict.ContainsKey(effectName))
        {
            return;
        }
        SoundInfo info = effectAudioSourceDict[effectName];
        info.isFadingVolume = true;
        // Fades are tagged with SetId(info), so this kills any fade still running on the same
        // entry without running its completion.
        DOTween.Kill(info);
        // The effect may end, or be stopped, before the fade does. Its source then goes back to
        // the pool and is left alone, and the fade still completes.
        DOTween.To(() => info.audioSource.volume, x => { if (effectAudioSourceDict.ContainsValue(info)) info.audioSource.volume = x; }, volume * GameController.manager.settingInfo.effectVolume, time).SetEase(ease).OnComplete(() =>
        {
            // Storing the new percent on completion lets UpdateEffectVolume keep the faded level.
            // For example, volume 0.3 with effectVolume 0.5 ends at 0.15.
            info.isFadingVolume = false;
            info.volumePercent = volume;
            callback?.Invoke();
        }).SetId(info);
    }

    /// <summary>
    /// Because this is async void, callers cannot await the fade; control returns to the caller at
    /// the first await.
    /// </summary>
    public async void AsyncChangeEffectVolume(string effectName, float volumePercent, float time, Ease ease = Ease.Linear)
    {
        if (!effectAudioSourceDict.ContainsKey(effectName))
        {
            return;
        }
        isAsyncWaiting = false;
        // The completion callback sets the shared flag that the await below waits on.
        ChangeEffectVolume(effectName, volumePercent, time, () => { isAsyncWaiting = true; }, ease);
        await UniTask.WaitUntil(() => { return isAsyncWaiting; });
    }

    public void UpdateEffectVolume()
    {
        foreach (KeyValuePair<string, SoundInfo> tempAudio in effectAudioSourceDict)
        {
            // Fading sources are skipped; their tween sets the final percent itself.
            if (!tempAudio.Value.isFadingVolume)
            {
                tempAudio.Value.audioSource.volume = tempAudio.Value.volumePercent * GameController.manager.settingInfo.effectVolume;
            }
        }
    }

    public void StopAllEffect()
    {
        // The keys are copied first because StopEffect removes entries, and removing during the
        // foreach over the dictionary would throw.
        List<string> tempStrList = new List<string>();

        foreach (KeyValuePair<string, SoundInfo> tempAudio in effectAudioSourceDict)
        {
            tempStrList.Add(tempAudio.Key);
        }
        for (int i = 0; i < tempStrList.Count; i++)
        {
            StopEffect(tempStrList[i]);
        }
    }

    public void StopEffect(string effectName)
    {
        if (!effectAudioSourceDict.ContainsKey(effectName))
        {
            return;
        }
        // The source is stopped, returned to the pool, then untracked.
        effectAudioSourceDict[effectName].audioSource.Stop();
        ObjectPool.instance.ReturnToPool(effectAudioSourceDict[effectName].audioSource.gameObject, "MusicEffect");
        effectAudioSourceDict.Remove(effectName);
    }

    /// <summary>
    /// 注册一个循环播放或是间隔播放的环境音效
    /// </summary>
    /// <param name="effectName">播放的音效名称</param>
    /// <param name="coroutineKey">这个音效的播放协程的key 值</param>
    /// <param name="baseVolumePercent">播放音效的基础音量</param>
    /// <param name="loop">循环播放？</param>
    public void RegisterLoopEffect(string effectName, bool loop = true, string coroutineKey = "", float baseVolumePercent = 0, float second = 0, int times = 0, float volume = 0, float time = 0, bool is3D = false, Vector3 pos = default, float minDis = 10, float maxDis = 20)
    {
        // Only records the effect in musicInfo.effectInfoList; nothing is played here. The time
        // and volume parameters become fadeTime and fadeVolume.
        EnvironmentEffectInfo tempEffectInfo = new EnvironmentEffectInfo();
        tempEffectInfo.name = effectName;
        tempEffectInfo.loop = loop;
        tempEffectInfo.coroutineKey = coroutineKey;
        tempEffectInfo.baseVolume = baseVolumePercent;
        tempEffectInfo.second = second;
        tempEffectInfo.times = times;
        tempEffectInfo.fadeTime = time;
        tempEffectInfo.fadeVolume = volume;
        tempEffectInfo.is3D = is3D;
        tempEffectInfo.music3DInfo.pos = new JsonVector(pos);
        tempEffectInfo.music3DInfo.minDis = minDis;
        tempEffectInfo.music3DInfo.maxDis = maxDis;
        GameController.manager.envInfo.musicInfo.effectInfoList.Add(tempEffectInfo);
    }

    public void UnRegisterLoopEffect(string effectName, bool loop = true)
    {
        EnvironmentMusicInfo tempEnvironmentMusicInfo = GameController.manager.envInfo.musicInfo;
        // The loop runs backwards so RemoveAt is safe. Each entry matching both name and loop is
        // removed.
        for (int i = tempEnvironmentMusicInfo.effectInfoList.Count - 1; i >= 0; i--)
        {
            //停掉所有名称和音效匹配的定时音效
            if (tempEnvironmentMusicInfo.effectInfoList[i].name == effectName && tempEnvironmentMusicInfo.effectInfoList[i].loop == loop)
            {
                // A coroutine is removed only when the entry has a non-empty key.
                if (!string.IsNullOrEmpty(tempEnvironmentMusicInfo.effectInfoList[i].coroutineKey))
                {
                    QA.coroutineMan.TryToRemove(tempEnvironmentMusicInfo.effectInfoList[i].coroutineKey);
                }
                tempEnvironmentMusicInfo.effectInfoList.RemoveAt(i);
            }
        }
    }

    //取消服务端当前剧情一切播放音效记录的方法
    public void UnRegisterAllLoopEffect()
    {
        // Only the records are cleared; coroutines registered under their keys are not removed
        // here.
        GameController.manager.envInfo.musicInfo.effectInfoList.Clear();
    }

    public void ChangeEffectTypeTo3D(string effectName, Vector3 pos, float minDis = 10, float maxDis = 20)
    {
        if (!effectAudioSourceDict.ContainsKey(effectName))
        {
            return;
        }
        // A spatialBlend of 1 makes the source fully 3D, heard between minDis and maxDis from pos,
        // with doppler turned off. The next PlayEffect resets position and spatialBlend.
        effectAudioSourceDict[effectName].audioSource.dopplerLevel = 0;
        effectAudioSourceDict[effectName].audioSource.spatialBlend = 1;
        effectAudioSourceDict[effectName].audioSource.transform.position = pos;
        effectAudioSourceDict[effectName].audioSource.minDistance = minDis;
        effectAudioSourceDict[effectName].audioSource.maxDistance = maxDis;
    }

    /// <summary>
    /// 配音播放,统一存放在同一个文件夹下，该播放方法会根据传入的groupId 和dubId 进行拼接， 其类型 （即代表 chapter section_font 面板）是取当前面板的 chapter section
    /// </summary>
    public float PlayDub(string groupId, string dubId)
    {
        // For example, chapter 1, section 2, groupId "g" and dubId "d" give "Music/7 Dub/1/2/g/d".
        string dubName = string.Format(@"Music/7 Dub/" + "{0}/{1}/{2}/{3}", GameController.manager.envInfo.curChapter.ToString(), GameController.manager.envInfo.curSection.ToString(), groupId, dubId);
        PlayDub(dubName);
        // Returns the clip length when the dub started. When the clip is missing, there is no
        // entry and it falls back to 2 seconds.
        if (dubAudioSourceDict.ContainsKey(dubName))
        {
            return dubAudioSourceDict[dubName].audioSource.clip.length;
        }
        return 2f;
    }

    /// <summary>
    /// 配音播放，如果是传入的name 应该是带目录的完整音频名字
    /// </summary>
    public void PlayDub(string effectName, float volumePercent = 1)
    {
        // Dubs use the same pool as effects but are tracked in dubAudioSourceDict.
        AudioSource effectAudio = ObjectPool.instance.GetItem("MusicEffect").GetComponent<AudioSource>();
        effectAudio.clip = QA.resourceMan.GetResource<AudioClip>(effectName);
        float length = 0.5f;
        if (effectAudio.clip == null)
        {
            ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
            return;
        }
        effectAudio.pitch = 1;
        effectAudio.transform.position = Vector3.zero;
        effectAudio.spatialBlend = 0f;
        effectAudio.Play();
        effectAudio.volume = volumePercent * GameController.manager.settingInfo.dubVolume;
        dubAudioSourceDict[effectName] = new SoundInfo(effectAudio, false, volumePercent);
        // The clip is known non-null at this point.
        length = effectAudio.clip.length;

        //frame等待2帧，防止因切换场景导致协程被停止
        Util.DelayExecuteWithFrame(2, () =>
        {
            // Dubs never loop, so every started dub is returned after its clip length.
            Util.DelayExecuteWithSecondsRealtimeByMono(effectAudio.GetComponent<MusicEffect>(), length, () =>
            {
                dubAudioSourceDict.Remove(effectName);
                ObjectPool.instance.ReturnToPool(effectAudio.gameObject, "MusicEffect");
            });
        });
    }

    public void UpdateDubVolume()
    {
        foreach (KeyValuePair<string, SoundInfo> tempAudio in dubAudioSourceDict)
        {
            if (!tempAudio.Value.isFadingVolume)
            {
                // Same rule as UpdateEffectVolume, using the dub setting.
                tempAudio.Value.audioSource.volume = tempAudio.Value.volumePercent * GameController.manager.settingInfo.dubVolume;
            }
        }
    }

    public void StopDub(string dubName)
    {
        if (!dubAudioSourceDict.ContainsKey(dubName))
        {
            return;
        }
        dubAudioSourceDict[dubName].audioSource.Stop();
        ObjectPool.instance.ReturnToPool(dubAudioSourceDict[dubName].audioSource.gameObject, "MusicEffect");
        dubAudioSourceDict.Remove(dubName);
    }

    public void StopDub(string groupId, string dubId)
    {
        // Builds the same path as PlayDub(groupId, dubId), so a matching pair stops the dub it
        // started.
        string dubName = string.Format(@"Music/7 Dub/" + "{0}/{1}/{2}/{3}", GameController.manager.envInfo.curChapter.ToString(), GameController.manager.envInfo.curSection.ToString(), groupId, dubId);
        StopDub(dubName);
    }
}
