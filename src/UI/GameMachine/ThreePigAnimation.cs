/*
 * On each enable, brings in the game background music through a volume change and slides the title
 * image to its target position over 1 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace UI.GameMachine
{
    public class ThreePigAnimation : MonoBehaviour
    {
        public Image titleImage;
        public Transform titleTarget;
        private void OnEnable()
        {
            SoundManager.instance.ChangeMusicVolume(0, 1.2f, () =>
			{
				SoundManager.instance.PlayMusic("Music/1 ChapterOne/Section 1/Game background music", 0f);
				SoundManager.instance.ChangeMusicVolume(1.2f, 1f);
			});
            // The tween reads and writes localPosition directly, moving linearly from wherever the
            // title starts.
            DOTween
				.To(() => titleImage.transform.localPosition, (Vector3 x) => { titleImage.transform.localPosition = x; },
					titleTarget.transform.localPosition, 1f).SetEase(Ease.Linear);
        }
    }
}
