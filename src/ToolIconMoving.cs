/*
 * Shows the quick-use icon of the tool with the given id, loaded from Sprite/Icon and sized to the
 * sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolIconMoving : MonoBehaviour
{
    public Image moveImage;
    public void ChangeMovingImage(int toolId)
    {
        var tool = QA.toolMan.toolInfoDict[toolId];
        if (tool != null)
        {
            string path = "Sprite/Icon/" + tool.quickUsedImageName;
            moveImage.sprite = QA.resourceMan.GetResource<Sprite>(path);
            moveImage.SetNativeSize();
        }
    }
}
