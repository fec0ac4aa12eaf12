/*
 * Inspector data for a spawn point: camera position, scale, FOV and door id.
 */
using UnityEngine;

public class BirthPlace : MonoBehaviour
{
    public GameObject birthPlaceGo;
    public GameObject cameraPosGo;
    public float scale = 1;
    public float cameraFov = -1;

    public int doorArticleId = -1;
}
