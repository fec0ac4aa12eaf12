/*
 * Spawns a pooled apple at this object's position each time Space or Return is pressed, and starts
 * its flight through Init.
 */
using UnityEngine;

namespace Pooyan
{
    public class AppleTest : MonoBehaviour
    {
        private GameObject apple;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                apple = ObjectPool.instance.GetItem("PooyanGame/Apple");
                apple.GetComponent<PooyanApple>().Init(transform.position);
            }
        }
    }
}
