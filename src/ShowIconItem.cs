/*
 * Shows an icon that follows targetObj and destroys itself once the target is gone or the icon
 * manager no longer lists it. Start keeps the renderer off until the first texture is set. With
 * two or more textures it cycles them every changeTexTime for as long as the object lives, so 3
 * textures at 0.08 s repeat every 0.24 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowIconItem : MonoBehaviour
{
    public List<Texture> textureList;
    public float changeTexTime = 0.08f;

    public GameObject targetObj;

    public string prefabKey;

    private MeshRenderer meshRenderer;

    IEnumerator Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        int curTextureIndex = 0;
        meshRenderer.enabled = false;
        if (textureList.Count > 1)
        {
                while(curTextureIndex < textureList.Count)
                {
                    yield return new WaitForSeconds(changeTexTime);
                    // Reading material gives this renderer its own copy, so the texture change
                    // affects only this icon.
                    meshRenderer.material.SetTexture("_MainTex", textureList[curTextureIndex]);
                    if(!meshRenderer.enabled)
                    {
                        meshRenderer.enabled = true;
                    }
                    curTextureIndex = (curTextureIndex + 1) % textureList.Count;
                }
                yield break;
        }
        meshRenderer.material.SetTexture("_MainTex", textureList[curTextureIndex]);
        if (!meshRenderer.enabled)
        {
            meshRenderer.enabled = true;
        }
    }

    void Update()
    {
        if(targetObj != null)
        {
            transform.position = targetObj.transform.position;
        }
        else if(QA.showIconMan.iconList.Contains(this))
        {
            QA.showIconMan.iconList.Remove(this);
        }
        
        if(!QA.showIconMan.iconList.Contains(this))
        {
            Destroy(transform.gameObject);
        }
    }
}
