/*
 * While the player moves left, this obstacle is kept no more than 8 units to the player's right;
 * moving right leaves it in place. Example: player at x 10 and obstacle at 20 moves the obstacle
 * to 18, with z reset to 0.
 */
using UnityEngine;
namespace Scene.Game._309
{
    public class EventEndObstacle : MonoBehaviour
    {
        void Update()
        {
            if (PlayerControl.instance.IsMoving)
            {
                if (PlayerControl.instance.playerControlInput.x <= -1)
                {

                    float positionX = PlayerControl.instance.transform.position.x;

                    if (positionX + 8f < gameObject.transform.position.x)
                    {
                        gameObject.transform.position = new Vector3(positionX + 8f, transform.position.y);
                    }

                }
            }
        }
    }
}
