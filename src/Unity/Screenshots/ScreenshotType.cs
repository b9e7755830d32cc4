namespace Unity.Screenshots
{
    /// <summary>
    /// Type of screenshot to capture.
    /// </summary>
    public enum ScreenshotType
    {
        /// <summary>
        /// Array of bytes in the format matching either Texture2D.GetRawTextureData or RenderTexture.GetPixels32.
        /// </summary>
        Raw,

        /// <summary>
        /// Array of bytes in PNG file format.
        /// </summary>
        Png
    }
}
