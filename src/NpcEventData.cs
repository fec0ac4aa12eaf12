/*
 * Holds the inspector-editable settings for one scripted NPC step: delays, target, dialog id,
 * camera and player options, speed, animation names, sound and event type.
 */
using System;
using DG.Tweening;
using InControl;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


[System.Serializable]
public class NpcEventData
{
    public float startDelayTime = 0.01f;
    public Transform target;
    public int dialogId;
    public float endDelayTime;
    public bool cameraFollow;
    public float speed;
    public string animationName;
    public string finishedAnimationName;
    public float delayPlaySound;
    public string soundName;
    public bool isPlayerControllerZ;
    public NpcEventType eventType;
}
