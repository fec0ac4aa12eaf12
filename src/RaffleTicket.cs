/*
 * Drives a three-layer scratch card. Enabling resets all three overlay images to active and
 * opaque, then pushes a keystroke layer once a base UI layer exists for this transform. Action1
 * scratches like a click. Action2, Escape and mouse button 1 hide the ChapterThreeRaffleTicket
 * page, but only after every overlay is gone. Each scratch fades the first still-active overlay,
 * in order 1, 2, 3, over 1.5 s and then deactivates it. The layer is removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TinyMessenger;
using InControl;
using Cysharp.Threading.Tasks;

public class RaffleTicket : BasePointer
{
    public Image scrapeImage1;
    public Image scrapeImage2;
    public Image scrapeImage3;


    private bool isClickable = true;
    private bool isScratch;

    KeystrokeLayer layer;

    private void OnEnable()
    {
        scrapeImage1.gameObject.SetActiveFast(true);
        scrapeImage1.color = new Color(1, 1, 1, 1);
        scrapeImage2.gameObject.SetActiveFast(true);
        scrapeImage2.color = new Color(1, 1, 1, 1);
        scrapeImage3.gameObject.SetActiveFast(true);
        scrapeImage3.color = new Color(1, 1, 1, 1);
        isClickable = true;
        // Registration waits until KeystrokeManager.FindBaseUILayer(transform) returns a layer,
        // and layer is only assigned inside this callback.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);

            layer.RegisterHandle(InputControlType.Action1, null, return_control =>
            {
                ClickSelf();
            }
            );


            layer.RegisterHandle(InputControlType.Action2, null, return_control =>
            {
                if (isScratch)
                {
                    QA.interfaceUIMan.HidePage("ChapterThreeRaffleTicket");
                }
            });

            layer.RegisterKey(KeyCode.Escape, () =>
            {
                if (isScratch)
                {
                    QA.interfaceUIMan.HidePage("ChapterThreeRaffleTicket");
                }
            });


            layer.RegisterMouse(1, () =>
            {
                if (isScratch)
                {
                    QA.interfaceUIMan.HidePage("ChapterThreeRaffleTicket");
                }
            });

        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }


    public override async void OnPointerClick(PointerEventData eventData)
    {

        ClickSelf();
    }

    private async void ClickSelf()
    {
        // isClickable stays false for the whole fade, so clicks or Action1 presses during it are
        // dropped rather than queued. A click after the third overlay is gone does nothing.
        if (isClickable)
        {
            if (scrapeImage1.gameObject.activeSelf)
            {
                isClickable = false;
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Scratched sound effect");
                await scrapeImage1.DOFade(0, 1.5f);
                scrapeImage1.gameObject.SetActiveFast(false);
                isClickable = true;
            }
            else if (scrapeImage2.gameObject.activeSelf)
            {
                isClickable = false;
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Scratched sound effect");
                await scrapeImage2.DOFade(0, 1.5f);
                scrapeImage2.gameObject.SetActiveFast(false);
                isClickable = true;
                
            }
            else if (scrapeImage3.gameObject.activeSelf)
            {
                isClickable = false;
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Scratched sound effect");
                await scrapeImage3.DOFade(0, 1.5f);
                scrapeImage3.gameObject.SetActiveFast(false);
                isClickable = true;

                // Set only after the third fade, which is what unlocks the three close handlers.
                isScratch = true;
            }
        }
    }

    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
