/*
 * A localized bubble whose content target is a QR code image.
 */
using UnityEngine;
using UnityEngine.UI;


public class QRSpeechBubble: FlectiveSpeechBubble<QRCodeRawImage>
{}
