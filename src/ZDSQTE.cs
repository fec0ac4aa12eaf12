/*
 * Runs a wave-based chase: a JSON list of seven waves decides whether the zds monster, some
 * shadows, or nobody moves in each wave, and a wave starts the next once every mover has reported
 * back. Update turns how many of them stand between the two warning markers into a volume for the
 * QTE UI and a blur level. Finishing the last wave, or calling Skip, dismisses the monsters and
 * restores the camera. Reaching the UI's error limit instead plays a capture and a game over. Init
 * sets up the camera filters and the parsed waves, then activates the object, so Start runs with
 * them in place.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ZDSQTE : MonoBehaviour
{
    public Monster zds;
    /// <summary>
    /// The x positions of these two markers bound the warning zone that Update checks, inclusive at
    /// both ends.
    /// </summary>
    public Transform warningLeft;
    public Transform warningRight;

    /// <summary>
    /// The same position list is handed to every shadow, in Init and again in Start.
    /// </summary>
    public List<Transform> shadowPosList;
    public List<ShadowMonster> shadowList;
    public Transform zDSEndPos;

    public GameObject black_Smoke;

    /// <summary>
    /// Passed as the speed argument to Move, for zds and for each shadow.
    /// </summary>
    float zdsSpeed = 8;
    float shadowSpeed = 5;

    private bool isInGaming;
    private bool amplification;
    /// <summary>
    /// Reaching the wave count marks the sequence as finished, which Start and WaveOver both check.
    /// </summary>
    private int curWaveIndex;
    /// <summary>
    /// Number of movers in the current wave that have not yet called back.
    /// </summary>
    private int finishedCount;
    private Camera mainCamera;

    /// <summary>
    /// Each entry's minTime and maxTime bound a random duration in seconds, ghost is how many
    /// shadows move, and a non-empty boss makes zds move; empty means none. For example, entry 1
    /// moves one shadow, with a time between 5 and 7.
    /// </summary>
    string jsonStr = "[{\"minTime\":\"5\",\"maxTime\":\"5\",\"ghost\":\"\",\"boss\":\"\"},{\"minTime\":\"5\",\"maxTime\":\"7\",\"ghost\":\"1\",\"boss\":\"\"},{\"minTime\":\"5\",\"maxTime\":\"9\",\"ghost\":\"2\",\"boss\":\"\"},{\"minTime\":\"5\",\"maxTime\":\"9\",\"ghost\":\"3\",\"boss\":\"\"},{\"minTime\":\"5\",\"maxTime\":\"9\",\"ghost\":\"1\",\"boss\":\"1\"},{\"minTime\":\"5\",\"maxTime\":\"9\",\"ghost\":\"2\",\"boss\":\"1\"},{\"minTime\":\"2\",\"maxTime\":\"2\",\"ghost\":\"\",\"boss\":\"1\"}]";
    private JsonData waveJsonList;

    private CameraFilterPack_NightVisionFX nightVisionFX;
    private CameraFilterPack_Colors_Adjust_ColorRGB colorRGB;

    private TempScript.SkipCanvas skipcanvas;

    public void Init() {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        skipcanvas=GameController.manager.FindSkipCanvasAndHideButton(TempScript.SkipCanvas.SkipType.ZDSQTE);
        skipcanvas.ShowButton();

        nightVisionFX = mainCamera.GetComponent<CameraFilterPack_NightVisionFX>();
        colorRGB = mainCamera.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();

        // Both tweens run over 2 seconds, taking OnOff toward 0.1 and the binocular size toward
        // 0.574.
        DOTween.To(() => { return nightVisionFX.OnOff; },
            x => nightVisionFX.OnOff = x, 0.1f, 2).SetEase(Ease.Linear);

        DOTween.To(() => { return nightVisionFX._Binocular_Size; },
            x => nightVisionFX._Binocular_Size = x, 0.574f, 2).SetEase(Ease.Linear);

        // Both values are set to 1 here, alongside the tweens created above.
        nightVisionFX.OnOff = 1;
        nightVisionFX._Binocular_Size=1;

        waveJsonList = JsonMapper.ToObject(jsonStr);

        for (int i = 0; i < shadowList.Count; i++) {
            shadowList[i].shadowPosList = shadowPosList;
        }
        gameObject.SetActiveFast(true);
    }

    private void Start() {
        GameController.manager.qteUI.checkClickQTEUI.Show(5);

        // After 1 second, the monsters are activated and the first wave starts, unless the waves
        // are already finished (for example by Skip). Setting isInGaming lets Update run.
        Util.DelayExecuteWithSecond(1, () => {
            if (curWaveIndex >= waveJsonList.Count) {
                return;
            }
            for (int i = 0; i < shadowList.Count; i++) {
                shadowList[i].shadowPosList = shadowPosList;
                shadowList[i].gameObject.SetActiveFast(true);
            }
            zds.gameObject.SetActiveFast(true);

            isInGaming = true;
            Wave();
        });

        // Each call flips amplification. Zooming in narrows the binocular to 0.5 and, unless
        // duration is exactly 0.5, tweens the field of view to 18; zooming out restores 0.57 and
        // 20. For example, duration 0.3 tweens both values, while 0.5 tweens only the binocular.
        GameController.manager.qteUI.checkClickQTEUI.SetEnvironmentEffect((float duration) => {
            amplification = !amplification;
            if (amplification) {
                DOTween.To(() => { return nightVisionFX._Binocular_Size; },
                 x => nightVisionFX._Binocular_Size = x, 0.5f, duration).SetEase(Ease.OutQuad);
            }
            else {
                DOTween.To(() => { return nightVisionFX._Binocular_Size; },
                 x => nightVisionFX._Binocular_Size = x, 0.57f, duration).SetEase(Ease.OutQuad);
            }

            if (duration!= 0.5f) {
                if (amplification) {
                    DOTween.To(() => { return mainCamera.fieldOfView; },
                        x => mainCamera.fieldOfView = x, 18, duration).SetEase(Ease.OutQuad);
                }
                else {
                    DOTween.To(() => { return mainCamera.fieldOfView; },
                        x => mainCamera.fieldOfView = x, 20, duration).SetEase(Ease.OutQuad);
                }
            }
        });

        GameController.manager.qteUI.checkClickQTEUI.SetErrorState((int errorCount) => {
            // Flashes red: up to 0.4 over 0.2 seconds, then back to 0 over another 0.2.
            DOTween.To(() => { return colorRGB.Red; },
                x => colorRGB.Red = x, 0.4f, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                    DOTween.To(() => { return colorRGB.Red; },
                        x => colorRGB.Red = x, 0, 0.2f).SetEase(Ease.Linear);
                });

            Debug.LogError(errorCount);
            Debug.LogError(GameController.manager.qteUI.checkClickQTEUI.MaxErrorCount);
            // Reaching the limit ends the sequence as a loss, and clearing isInGaming stops
            // Update's proximity work.
            if (errorCount >= GameController.manager.qteUI.checkClickQTEUI.MaxErrorCount)
            {
                skipcanvas.HideButton();

                isInGaming = false;
                GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);

                zds.CatchZcy(async () => {
                    // Once zds finishes its capture, each shadow runs its own capture, given its
                    // list index.
                    for (int i = 0; i < shadowList.Count; i++) {
                        shadowList[i].CatchZcy(i);
                    }

                    GameController.manager.qteUI.checkClickQTEUI.Hide();
                    // Four one-second steps zoom from a field of view of 19 down to 15. The camera
                    // tilts +4, then -4, then +4 degrees, then levels, while the sound volume
                    // rises 0.4, 0.6, 0.8, then 1.
                    mainCamera.fieldOfView = 19;
                    mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 4));
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Advance I", false, 0.4f);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));

                    mainCamera.fieldOfView = 18;
                    mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -4));
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Promotion II", false, 0.6f);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));

                    mainCamera.fieldOfView = 17;
                    mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 4));
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Promotion III", false, 0.8f);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));

                    mainCamera.fieldOfView = 15;
                    mainCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Promotion III", false, 1);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));

                    SoundManager.instance.StopEffect("Music/0 Prologue/heartbeat");

                    // The end UI's content callback stops all effects, hides the end UI and loads
                    // scene "410" behind the loading UI.
                    QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIFinal" } }, false);
                    GameController.manager.gameEndUI.SetContent(() => {
                        GameController.manager.sceneLoadingUI.Show(() => {
                            SoundManager.instance.StopAllEffect();
                            SoundManager.instance.PlayEffect("Music/5 Background/The final chapter pursues silence12",false);

                            GameController.manager.gameEndUI.Hide();
                            QA.sceneLoadMan.LoadScene("", "410");

                            GameController.manager.sceneLoadingUI.Hide();
                        });
                    });
                });
            }
        });
    }

    /// <summary>
    /// Starts the wave at curWaveIndex, first setting finishedCount to the number of movers whose
    /// callbacks must arrive before WaveOver runs.
    /// </summary>
    void Wave() {
        var curWave = waveJsonList[curWaveIndex];

        finishedCount = 0;
        float minTime = float.Parse((string)curWave["minTime"], CultureInfo.InvariantCulture);
        float maxTime = float.Parse((string)curWave["maxTime"], CultureInfo.InvariantCulture);

        string ghostStr= (string)curWave["ghost"];
        string bossStr = (string)curWave["boss"];

        // A wave with no movers just waits a random real-time duration. Wave 0, for example, waits
        // exactly 5 seconds because its minimum and maximum are equal.
        if (string.IsNullOrEmpty(bossStr) && string.IsNullOrEmpty(ghostStr)) {
            Util.DelayExecuteWithSecondsRealtime(UnityEngine.Random.Range(minTime, maxTime), () => {
                WaveOver();
            });
        }
        else {
            if (!string.IsNullOrEmpty(bossStr)) {
                // zds counts as one mover.
                finishedCount += 1;
                zds.Move(minTime, maxTime, zdsSpeed, () => {
                    MonsterMoveOver();
                });
            }

            if (!string.IsNullOrEmpty(ghostStr)) {
                int ghostCount = int.Parse(ghostStr);
                finishedCount += ghostCount;

                // Every moving shadow in this wave shares one random time.
                float selectTime = UnityEngine.Random.Range(minTime, maxTime);
                // The integer Random.Range excludes its upper bound, so this gives 0, 1 or 2. With
                // one ghost, only the shadow at leftIndex moves; with two, every shadow but that
                // one moves; with three, -1 matches no index, so all move. These counts match
                // finishedCount when shadowList holds three shadows.
                int leftIndex = UnityEngine.Random.Range(0, 3);
                if (ghostCount == 3) {
                    leftIndex = -1;
                }

                for (int i = 0; i < shadowList.Count; i++) {
                    ShadowMonster shadow = shadowList[i];
                    bool isMove = false;
                    if (ghostCount == 1) {
                        if (i == leftIndex) {
                            isMove = true;
                        }
                    }
                    else {
                        if (i != leftIndex) {
                            isMove = true;
                        }
                    }
                    if (isMove) {
                        shadow.Move(i, selectTime, shadowSpeed, () => {
                            MonsterMoveOver();
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every mover's completion callback lands here, and the last one to arrive ends the wave.
    /// </summary>
    void MonsterMoveOver() {
        finishedCount--;
        if (finishedCount==0) {
            WaveOver();
        }
    }

    private void Update() {
        if (!isInGaming) {
            return;
        }

        // Each shadow in the zone adds 0.1 and zds adds 0.35. For example, two shadows give 0.2,
        // three give 0.3, and zds with one shadow gives 0.45.
        float speedUpVolume = 0;
        for (int i = 0; i < shadowList.Count; i++) {
            float shadowDistance= shadowList[i].transform.position.x;
            if (shadowDistance >= warningLeft.position.x && shadowDistance <= warningRight.position.x) {
                speedUpVolume += 0.1f;
            }
        }

        float zdsDistance = zds.transform.position.x;
        if (zdsDistance >= warningLeft.position.x && zdsDistance <= warningRight.position.x) {
            speedUpVolume += 0.35f;
        }

        GameController.manager.qteUI.checkClickQTEUI.speedUpVolume = speedUpVolume;

        // The three bands correspond to one or two shadows, all three shadows, and zds being
        // present. Each branch acts only while its named sound is not playing.
        if (speedUpVolume >= 0.1f && speedUpVolume < 0.25f)
        {
            if (SoundManager.instance.IsEffectPlaying("Music/0 Prologue/USBDiver Breathing In Air 51") == false)
            {
                GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
            }
        }
        else if (speedUpVolume >= 0.25f && speedUpVolume < 0.35f)
        {
            if (SoundManager.instance.IsEffectPlaying("Music/0 Prologue/chirping") == false)
            {
                GameController.manager.cameraEffect.AddBlurEffect(0.3f, RalnoVik.CameraType.UI_CAMERA);
            }
        }
        else if (speedUpVolume >= 0.35f)
        {
            if (SoundManager.instance.IsEffectPlaying("Music/2 ChapterTwo/Section 2/Small white boat001") == false)
            {
                GameController.manager.cameraEffect.AddBlurEffect(0.5f, RalnoVik.CameraType.UI_CAMERA);
            }
        }
    }

    void WaveOver() {
        // Mover callbacks that arrive after Skip or after the final wave return here without doing
        // anything.
        if (curWaveIndex >= waveJsonList.Count) {
            return;
        }
        curWaveIndex += 1;
        // Past the last wave, the ending plays instead of another wave.
        if (curWaveIndex>= waveJsonList.Count) {
            zds.animation.SetAnimation("kbp-walk", true);
            // Sets the sign of x scale by which side of zhuTransform zds stands on; an equal x
            // leaves the scale unchanged.
            if (zds.transform.localPosition.x < zds.zhuTransform.localPosition.x) {
                zds.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f),0);
            }
            if (zds.transform.localPosition.x > zds.zhuTransform.localPosition.x) {
                zds.transform.DOScale(new Vector3(-0.3f, 0.3f, 0.3f),0);
            }
            // After the capture, the smoke and its sound play, and zds is hidden 2 seconds later.
            zds.CatchZcy(() => {
                black_Smoke.SetActiveFast(true);
                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/xiaoshi123", false, 1);
                Util.DelayExecuteWithSecond(2,()=>{
                    zds.gameObject.SetActiveFast(false);
                });
            });

            GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
            isInGaming = false;
            for (int i = 0; i < shadowList.Count; i++) {
                shadowList[i].CatchZcy(i);
            }

            GameController.manager.qteUI.checkClickQTEUI.Hide();

            for (int i = 0; i < shadowList.Count; i++)  {
                shadowList[i].gameObject.SetActiveFast(false);
            }
            QA.eventTriggerCtrl.FinishEvent("O5");

            // Night vision returns to 1 over 2 seconds and the binocular size to 1 over 4. When
            // the size tween completes, the player is shown at its own position and CameraControl
            // is re-enabled.
            DOTween.To(() => { return nightVisionFX.OnOff; },
                x => nightVisionFX.OnOff = x, 1, 2).SetEase(Ease.Linear);

            DOTween.To(() => { return nightVisionFX._Binocular_Size; },
                x => nightVisionFX._Binocular_Size = x, 1, 4).SetEase(Ease.Linear).OnComplete(()=>{
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    mainCamera.GetComponent<CameraControl>().enabled=true;
                });
        }
        else {
            Wave();
        }
    }

    /// <summary>
    /// Moves to the last wave so that WaveOver steps past the end and plays the ending at once.
    /// With seven waves, the index becomes 6 and then 7.
    /// </summary>
    public void Skip() {
        curWaveIndex = waveJsonList.Count - 1;
        WaveOver();
    }
}
