// Stand-in for the TextureScale resize script: not that script itself. The blank stand-in texture
// takes the new size.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight) { tex.Resize(newWidth, newHeight); }
}
