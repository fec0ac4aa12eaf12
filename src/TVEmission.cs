/*
 * Once the VideoPlayer on this object is playing, sets its texture as the emission map of the
 * mesh's material.
 */
using UnityEngine;
using UnityEngine.Video;

public class TVEmission : MonoBehaviour
{
    private MeshRenderer meshRenderer;

    private VideoPlayer videoPlayer;

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        videoPlayer = GetComponent<VideoPlayer>();

        Util.DelayExecute(() =>
        {
            meshRenderer.material.SetTexture("_EmissionMap", videoPlayer.texture);
        }, () =>
        {
            return videoPlayer.isPlaying;
        });
    }
}
