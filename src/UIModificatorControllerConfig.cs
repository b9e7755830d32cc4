/*
 * Asset holding shape settings for circle and square controller frames and three frame colour
 * sets. Each starts from the defaults declared below.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/UI/UIModificatorControllerConfig", fileName = "New_UIModificatorControllerConfig")]
public class UIModificatorControllerConfig : ScriptableObject
{
    [Serializable]
    public struct Form
    {
        public int segmentNum;
        public float fillStart;
        public bool isTangential;
    }

    /// <summary>
    /// This nested struct named Color hides UnityEngine.Color inside the class, so its fields use
    /// the fully qualified type.
    /// </summary>
    [Serializable]
    public struct Color
    {
        public UnityEngine.Color activeFrame;
        public UnityEngine.Color activeFrameGlow;
    }
    [SerializeField]
    private Form _circle = kCircleDefault;
    [SerializeField]
    private Form _square = kSquareDefault;
    [SerializeField]
    private Color _single = kSingleDefault;
    [SerializeField]
    private Color _primary = kPrimaryDefault;
    [SerializeField]
    private Color _secondary = kSecondaryDefault;

    public Form circle
    {
        get { return _circle; }
    }

    public Form square
    {
        get { return _square; }
    }

    public Color single
    {
        get { return _single; }
    }

    public Color primary
    {
        get { return _primary; }
    }

    public Color secondary
    {
        get { return _secondary; }
    }

    /// <summary>
    /// Static initializers run before any instance is created, so the instance field initializers
    /// above can read these values.
    /// </summary>
    static Form kCircleDefault = new Form()
    {
        segmentNum = 32,
        fillStart = 0.125f,
        isTangential = false,
    };

    static Form kSquareDefault = new Form()
    {
        segmentNum = 4,
        fillStart = 0.125f,
        isTangential = true,
    };

    /// <summary>
    /// Color32 components range from 0 to 255 and convert to Color as 0 to 1. An alpha of 0 here
    /// leaves the glow fully transparent.
    /// </summary>
    static Color kSingleDefault = new Color()
    {
        activeFrame = new Color32(255, 255, 255, 255),
        activeFrameGlow = new Color32(255, 255, 255, 0),
    };

    static Color kPrimaryDefault = new Color()
    {
        activeFrame = new Color32(253, 108, 255, 255),
        activeFrameGlow = new Color32(220, 33, 188, 255),

    };

    static Color kSecondaryDefault = new Color()
    {
        activeFrame = new Color32(183, 242, 255, 255),
        activeFrameGlow = new Color32(45, 169, 231, 255),

    };
}
