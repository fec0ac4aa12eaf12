/*
 * Base for row controls; subclasses override Enable and Disable to swap between highlighted and
 * normal visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using static QA;

namespace Setting
{
    public class GameDetailSettingComponent : MonoBehaviour
    {
        public virtual void Enable()
        {
        }

        public virtual void Disable()
        {
        }
    }
}
