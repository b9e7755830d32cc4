using UnityEngine.UI;

/// <summary>
/// Raw image that shows a QR code inside a speech bubble.
/// </summary>
public class QRCodeRawImage : RawImage
{
}
