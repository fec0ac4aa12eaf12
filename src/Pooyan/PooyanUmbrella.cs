/*
 * Runs a pooled umbrella that carries a fox vertically and absorbs bullets. Init places it under
 * the pool parent, takes the fox, hit points and colour type, picks the sprite for that HP and
 * starts Float. Float moves it to the fox's target height and returns it to the pool. Each bullet
 * hit lowers HP and swaps the sprite. At zero it notifies the fox and runs Destroy, which stops
 * floating, fades out, awards 200 points and returns it to the pool.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Pooyan
{
    public class PooyanUmbrella :MonoBehaviour
    {
        //指定颜色伞的图片
        public Sprite[] blueSprites = new Sprite[4];
        public Sprite[] yellowSprites = new Sprite[2];
        public Sprite[] purpleSprites = new Sprite[3];
        private Tweener tweener;
        /// <summary>
        /// Remaining hits, also used as the sprite index. The balloonHP given to Init must
        /// therefore be a valid index into the chosen colour's array, e.g. 2 for purple.
        /// </summary>
        private int HP = 3;
        private Coroutine coroutine;
        private int umbrellaType;
        private PooyanFox fox;

        //初始化伞
        public void Init(Vector3 position, PooyanFox fox, int balloonHP, int umbrellaType)
        {
            this.transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            this.transform.localScale = Vector3.one;
            this.transform.position = position;
            // Sibling index 0 draws it behind the other UI children of the pool parent.
            this.transform.SetSiblingIndex(0);
            this.fox = fox;
            HP = balloonHP;
            this.umbrellaType = umbrellaType;
            if (umbrellaType == 1)
            {
                GetComponent<Image>().sprite = yellowSprites[HP];
            }
             else if (umbrellaType == 2)
            {
                GetComponent<Image>().sprite = purpleSprites[HP];
            }
             else if (umbrellaType == 3)
            {
                GetComponent<Image>().sprite = blueSprites[HP];
            }
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.localRotation = new Quaternion(0, 0, 0, 0);
            coroutine = StartCoroutine(Float());
        }

        IEnumerator Float()
        {
            if (tweener != null)
            {
                tweener.Kill();
            }
            float posY =0;
            // An Up fox floats above the top and a Down fox to the lower line. Any other type
            // targets Y 0.
            if (fox.foxType == FoxType.Up)
            {
                posY = PooyanGameController.instance.YPositionBeyondUp;
            }
            else if (fox.foxType == FoxType.Down)
            {
                posY = PooyanGameController.instance.YPositionDown;
            }
            float distance = Mathf.Abs((this.transform.localPosition.y - posY));
            // Speed comes from the fox, so a distance of 300 at speed 150 takes 2 s.
            tweener = this.transform.DOLocalMoveY(posY,distance / fox.speed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Umbrella");
        }

        /// <summary>
        /// Stopping the float coroutine and its tween first keeps Float from returning the umbrella
        /// to the pool during the fade. The integer Random.Range gives a tilt of 20 to 39 degrees.
        /// </summary>
        IEnumerator Destroy()
        {
            //取消飘动的协程
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            if (tweener != null)
            {
                tweener.Kill();
            }
            this.transform.DOLocalRotate(new Vector3(0, 0, UnityEngine.Random.Range(20, 40)), 2F).SetEase(Ease.Linear);
            tweener = this.GetComponent<Image>().DOFade(0, 2f).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            PooyanGameController.instance.GetPoints(200);
            ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Umbrella");
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanBullet>() != null)
            {
                // Bullets arriving after HP reaches 0 pass untouched, so Destroy starts only once.
                if (HP > 0)
                {
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/umbrella");
                    // For a purple umbrella with HP 2, the first hit shows purpleSprites[1], and
                    // the second shows [0] and triggers the fox hit and Destroy.
                    HP--;
                    
                    if (umbrellaType == 1)
                    {
                        if(HP >= 0 && HP < yellowSprites.Length)
                        {
                            GetComponent<Image>().sprite = yellowSprites[HP];
                        }
                    }
                    else
                    if (umbrellaType == 2)
                    {
                        if (HP >= 0 && HP < purpleSprites.Length)
                        {
                            GetComponent<Image>().sprite = purpleSprites[HP];
                        }
                    }
                     else
                    if (umbrellaType == 3)
                    {
                        if (HP >= 0 && HP < blueSprites.Length)
                        {
                            GetComponent<Image>().sprite = blueSprites[HP];
                        }
                    }
                    if (HP == 0)
                    {
                        if (fox != null)
                        {
                            fox.GetHit();
                        }
                        StartCoroutine(Destroy());
                    }
                    // Every bullet that removes a point of HP is destroyed, including the final
                    // one.
                    collision.gameObject.GetComponent<PooyanBullet>().Destroy();
                }
            }
        }
    }

  
}
