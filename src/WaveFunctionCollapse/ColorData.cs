/*
 * Holds a texture's pixels with its width and height, and counts as empty when there are no
 * pixels.
 */
using UnityEngine;

namespace WaveFunctionCollapse {
public struct ColorData {
  public Color[] colors;
  public Vector2 size;

  public ColorData(Texture2D texture) {
    colors = texture.GetPixels();
    size = new Vector2(texture.width, texture.height);
  }

  public bool isEmpty => colors == null || colors.Length == 0;
}
}
