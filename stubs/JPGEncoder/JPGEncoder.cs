// Stand-in for the JPGEncoder script: hands on to the NuGet package BitMiracle.LibJpeg.NET.
using System.IO;
using BitMiracle.LibJpeg;
using UnityEngine;

public class JPGEncoder
{
	readonly Texture2D texture;
	readonly float quality;

	public JPGEncoder(Texture2D texture, float quality)
	{
		this.texture = texture;
		this.quality = quality;
	}

	public byte[] GetBytes()
	{
		int w = texture.width, h = texture.height;
		SampleRow[] rows = new SampleRow[h];
		for (int y = 0; y < h; y++)
		{
			byte[] line = new byte[w * 3];
			for (int x = 0; x < w; x++)
			{
				Color c = texture.GetPixel(x, h - 1 - y);
				line[x * 3] = (byte)(Mathf.Clamp01(c.r) * 255);
				line[x * 3 + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
				line[x * 3 + 2] = (byte)(Mathf.Clamp01(c.b) * 255);
			}
			rows[y] = new SampleRow(line, w, 8, 3);
		}
		using (JpegImage image = new JpegImage(rows, Colorspace.RGB))
		using (MemoryStream stream = new MemoryStream())
		{
			image.WriteJpeg(stream, new CompressionParameters { Quality = (int)quality });
			return stream.ToArray();
		}
	}
}
