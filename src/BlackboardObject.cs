/*
 * Fades in a "_Alpha" shader value on a private copy of this renderer's material as the player
 * moves along x from startPos toward endPos.
 */
using UnityEngine;

public class BlackboardObject : MonoBehaviour
{
    public Transform startPos;
    public Transform endPos;
    public MeshRenderer meshRenderer;
    private Material material;

    private void Start()
    {
        material = new Material(meshRenderer.material);
        meshRenderer.sharedMaterial = material;
        meshRenderer.sharedMaterial.SetFloat("_Alpha", 0);
    }

    private void Update()
    {
        if (PlayerControl.instance == null)
        {
            return;
        }

        // This is the fraction of the start-to-end x span the player has covered, tripled and
        // clamped. A third of the way (0.33) already gives alpha 1, and any point before startPos
        // gives 0.
        float dis = (PlayerControl.instance.transform.position.x - startPos.position.x) / (endPos.position.x - startPos.position.x);
        meshRenderer.sharedMaterial.SetFloat("_Alpha", Mathf.Clamp(dis * 3f, 0, 3));
    }
}
