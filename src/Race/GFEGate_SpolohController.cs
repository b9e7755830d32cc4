/*
 * Spoloh guide whose inherited start-position camera anchor is set to the camera's top-right
 * anchor.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using static WunderCamera;

namespace Race
{
    public class GFEGate_SpolohController : BaseSpolohGuideController
    {
        public GFEGate_SpolohController()
        {
            _startPositionCameraAnchor = (AnchorStableEnum)Anchor.TopRight;
        }
    }
}
