using UnityEngine;

/// <summary>
/// Marks the effect object under a combo-click QTE that ComboClickQTE finds and activates.
/// </summary>
public class FTEM_DeadTime : MonoBehaviour
{
}
