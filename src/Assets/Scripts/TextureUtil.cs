/*
 * Builds a resized copy of a texture, without mipmaps, sampling each target pixel's centre
 * bilinearly when mode is 1 and from the nearest source pixel otherwise.
 */
using UnityEngine;

public class TextureUtil
{
	// mode 1: bilinear, otherwise point
	public static Texture2D resizeTexture(Texture2D source, int width, int height, int mode)
	{
		Texture2D result = new Texture2D(width, height, source.format, false);
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				// Samples at pixel centres: shrinking 8 to 4 pixels wide, x = 1 gives u = 0.375
				// and source column 3.
				float u = (x + 0.5f) / width;
				float v = (y + 0.5f) / height;
				pixels[y * width + x] = mode == 1 ? source.GetPixelBilinear(u, v) : source.GetPixel((int)(u * source.width), (int)(v * source.height));
			}
		}
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}
}
