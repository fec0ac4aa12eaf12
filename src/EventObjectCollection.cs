/*
 * Sets up an event scene. It initialises skeleton data, shows the trigger group, then positions
 * and animates each environment skeleton it can find by name. Next it attaches the scripts named
 * in the environment info to matching objects, and adds a skip canvas when this object's name is
 * in a fixed list. Skeleton and script data both come from GameController.manager.envInfo. An
 * error in one skeleton entry is swallowed per entry, while an error in the script step logs once
 * and ends that step.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;

public class EventObjectCollection : MonoBehaviour
{
    public AssignSkeletonData assignSkeletonData;
    public GameObject eventTriggerGroup;

    public void Init()
    {
        assignSkeletonData.Init();

        eventTriggerGroup.SetActiveFast(true);

        for (int i = 0; i < GameController.manager.envInfo.environmentSkeletonInfoList.Count; i++)
        {
            EnvironmentSkeletonInfo info = GameController.manager.envInfo.environmentSkeletonInfoList[i];
            GameObject go = GameObject.Find(info.name);
            if (go != null)
            {
                try
                {
                    // Assumes the spine animation sits on the first child; a missing child or
                    // component throws, and the empty catch skips only this entry so the loop
                    // continues.
                    SkeletonAnimation anim = go.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                    anim.gameObject.SetActiveFast(true);
                    anim.transform.localPosition = info.pos.ToVector3();
                    Vector3 scale = anim.transform.localScale;
                    // Absolute values strip any existing mirroring before animScale is applied, so
                    // animScale alone decides the x sign; e.g. x = -2 with animScale -1 gives -2.
                    anim.transform.localScale = new Vector3(
                        Mathf.Abs(scale.x) * info.animScale, Mathf.Abs(scale.y), Mathf.Abs(scale.z));
                    // A blank or whitespace-only key leaves the current animation untouched.
                    if (info.animKey.Trim().Length > 0)
                        anim.SetAnimation(info.animKey, info.animLoop);
                }
                catch {}
            }
        }

        try
        { 
            List<EnvironmentScriptsInfo> list = GameController.manager.envInfo.environmentScriptsInfoList;
            for (int i = 0; i < list.Count; i++)
            {
                EnvironmentScriptsInfo info = list[i];
                var obj = GameObject.Find(info.modelName);
                // An exception from any entry jumps to the catch below, so the remaining entries
                // and the skip canvas check are not reached.
                var type = System.Type.GetType(info.scriptName);
                if (obj != null)
                {
                    obj.AddComponent(type);
                }
            }
            
            // Compared with this object's own name, which carries the "(Clone)" suffix Unity gives
            // instantiated objects.
            if(new string[]{"Event002-Corridor_100001_200003(Clone)", "Event002-Corridor_100002_200006(Clone)", "Event105_100002_200006(Clone)", "Event212_100003_200013(Clone)", "Event410_100005_200019(Clone)", "Event402_100005_200019(Clone)"}
                .Contains(gameObject.name))
            {
                Instantiate(Resources.Load("SkipCanvas"), transform);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Script Error : " + e.ToString());
        }
    }
}
