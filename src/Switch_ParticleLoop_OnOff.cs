/*
 * On Awake, sets the loop flag of every ParticleSystem under each child, including inactive ones,
 * to LoopControler.
 */
using UnityEngine;

public class Switch_ParticleLoop_OnOff : MonoBehaviour
{
    public bool LoopControler = true;
    private void Awake()
    {
        loopEffectControl(LoopControler);
    }

    private void loopEffectControl(bool setLoop)
    {
        foreach (Transform child in transform)
        {
            // Only children are searched, so a ParticleSystem on this object itself keeps its own
            // setting.
            var ps_arr = child.GetComponentsInChildren<ParticleSystem>(true);

            foreach (ParticleSystem ps in ps_arr)
            {
                ps.loop = setLoop;
            }
        }
    }

}
