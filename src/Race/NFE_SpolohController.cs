/*
 * A guide controller whose start position is set to the camera's top-left anchor.
 */
namespace Race {
    public class NFE_SpolohController : BaseSpolohGuideController {
        public NFE_SpolohController() {
            _startPositionCameraAnchor = (WunderCamera.AnchorStableEnum)WunderCamera.Anchor.TopLeft;
        }
    }
}
