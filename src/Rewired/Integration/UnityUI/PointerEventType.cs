using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Rewired.Integration.UnityUI {
    /// <summary>
    /// Describes the source of a Pointer Event.
    /// </summary>
    public enum PointerEventType {
        /// <summary>
        /// The source of the Pointer Event is from a mouse.
        /// </summary>
        Mouse = 0,
        /// <summary>
        /// The source of the Pointer Event is from a touch.
        /// </summary>
        Touch = 1
    }
}
