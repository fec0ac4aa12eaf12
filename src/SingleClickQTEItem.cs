/*
 * When enabled, passes this variant's key image and slider images to the single-click QTE panel,
 * so the active variant supplies the images that panel drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleClickQTEItem : MonoBehaviour
{
    public ClickQTEType type;
    public Image pcClickImage;
    public Image childSliderImage;
    public Image childSliderImageBg;

    private void OnEnable()
    {
        GameController.manager.qteUI.singleClickQTEUI.SetContent(pcClickImage, childSliderImage, childSliderImageBg);
    }
}
