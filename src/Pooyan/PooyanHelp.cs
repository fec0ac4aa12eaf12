/*
 * Shows the control help panel and adapts its hints every frame. Standalone shows the up and down
 * images with the first shoot sprite, and Console shows the rocker with the second.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Pooyan
{
    public class PooyanHelp : MonoBehaviour
    {
        public Button closeButton;
        public Image upImage;
        public Image downImage;
        public GameObject rockerGo;
        public Image shootImage;
        public List<Sprite> shootSprteList;
        void Start()
        {
            // The close button only deactivates this object.
            closeButton.onClick.AddListener(delegate () { this.gameObject.SetActiveFast(false); });
        }

        // Update is called once per frame
        void Update()
        {
            if (GameController.manager.operatingMode == OperatingMode.Standalone)
            {
                rockerGo.SetActiveFast(false);
                upImage.gameObject.SetActiveFast(true);
                downImage.gameObject.SetActiveFast(true);
                shootImage.sprite = shootSprteList[0];
                shootImage.SetNativeSize();
            }
            // Any other mode keeps whatever the last matching branch set. shootSprteList needs at
            // least two entries.
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                rockerGo.SetActiveFast(true);
                upImage.gameObject.SetActiveFast(false);
                downImage.gameObject.SetActiveFast(false);
                shootImage.sprite = shootSprteList[1];
                shootImage.SetNativeSize();
            }
        }

    }
}
