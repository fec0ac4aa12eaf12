/*
 * Holds inspector references for a tool details panel: name and description texts, images, and the
 * close and notebook buttons. It also holds an int-keyed prefab dictionary. OnEnable has an empty
 * body.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class ToolItemDetailsUI : MonoBehaviour
{
    public Text toolItemNameText, toolDescribeText;
    public Transform toolPrefabParent;
    public Image toolImage, lineImage;
    public GameObject toolItemDescribe;
    public Button closeBtn;
    
    private ToolInfo toolInfo;
    private Dictionary<int, GameObject> toolItemPrefabDict = new Dictionary<int, GameObject>();
    public Button notebookBtn;
    public Image notebookBtnImage;
    public List<Sprite> notebookBtnSpriteList;

    private void OnEnable()
    {
    }
}
