/*
 * Empty component; SoundManager looks it up on each pooled audio object to schedule that source's
 * delayed return.
 */
using UnityEngine;

public class MusicEffect : MonoBehaviour { }
