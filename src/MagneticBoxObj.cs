/*
 * While section 200013 is current and task 10800 is held, Update adds up frame time and makes a
 * spark each time the total reaches the current interval, then picks a new interval. A spark plays
 * a 3D leakage sound and spawns a copy of lightObj under this object, which is destroyed after
 * half a second. A click only adds a sound to the base handling.
 */
using UnityEngine;

//电闸箱 会打击电火花
public class MagneticBoxObj : ClickableObject
{
    /// <summary>
    /// 灯的物体
    /// </summary>
    public GameObject lightObj;

    /// <summary>
    /// 电火花的间隔，5-10秒触发一次
    /// </summary>
    private float second = 5;

    /// <summary>
    /// 电火花的计时器
    /// </summary>
    private float electricSparkTimer = 0;

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/sngtxdak");
    }

    private void Update()
    {
        if (GameController.manager.envInfo.curSection == 200013)
        {
            if (QA.taskMan.HasTaskId(10800))
            {
                electricSparkTimer += Time.deltaTime;
                if (electricSparkTimer>=second)
                {
                    CreatElectricSpark();
                    // Random.Range with int arguments excludes the maximum, so the next interval
                    // is a whole number of seconds from 5 to 10.
                    second = UnityEngine.Random.Range(5, 11);
                    electricSparkTimer = 0;
                }
            }
        }
    }

    private void CreatElectricSpark()
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Leakage sound");
        SoundManager.instance.ChangeEffectTypeTo3D("Music/2 ChapterTwo/Section 3/Leakage sound", gameObject.transform.position, 10f, 140f);
        GameObject obj = Instantiate(lightObj);
        obj.transform.SetParent(transform, false);
        obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        obj.transform.localRotation = Quaternion.Euler(90, 0, 0);
        obj.transform.localPosition = lightObj.transform.localPosition + new Vector3(0, 0.005f, 0);
        Util.DelayExecuteWithSecond(0.5f, delegate
        {
            Destroy(obj);
        });
    }
}
