using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Brume.Utils;

namespace Brume
{
	/// <summary>
	/// Heightmap.
	/// </summary>
	public class BrumeHeightmap
	{
		/// <summary>
		/// Map texture.
		/// </summary>
		public BrumeTexture Map;

		/// <summary>
		/// Map buffer.
		/// </summary>
		public byte[] MapBuffer;

		/// <summary>
		/// Is the heightmap a 16 bits heightmap or not ?
		/// </summary>
		public bool Is16Bit;

		/// <summary>
		/// Min altitude.
		/// </summary>
		public float MinHeight = -10;

		/// <summary>
		/// Max altitude.
		/// </summary>
		public float MaxHeight = 10;

		/// <summary>
		/// Height factor.
		/// </summary>
		public float HeightFactor = 1;

		/// <summary>
		/// Bytes per pixel.
		/// </summary>
		public int BytesPerPixel = 1;

		/// <summary>
		/// Constructs a new BrumeHeightmap instance.
		/// </summary>
		/// <param name="map">Map texture.</param>
		/// <param name="minHeight">Mininum height.</param>
		/// <param name="maxHeight">Maximum height.</param>
		/// <param name="heightFactor">Height factor.</param>
		public BrumeHeightmap(BrumeTexture map, float minHeight, float maxHeight, float heightFactor)
		{
			this.Map = map;
			MapBuffer = map.GetByteBuffer();
			this.MinHeight = minHeight;
			this.MaxHeight = maxHeight;
			this.HeightFactor = heightFactor;
			// Bits become bytes, e.g. 16 gives 2.
			BytesPerPixel = Map.GetBpp() / 8;
			Is16Bit = false;

			if (Map.TextureFormat == BrumeTextureParams.FORMAT_L16)
				Is16Bit = true;
		}

		/// <summary>
		/// Gets the height of a point specified by x/z coordinates.
		/// </summary>
		/// <param name="xLookup">x.</param>
		/// <param name="zLookup">z.</param>
		/// <returns>Height.</returns>
		public float GetHeight(float xLookup, float zLookup)
		{
			// Coordinates are truncated to texel indices in row-major order. An x past the width
			// lands on the next row, and positions outside the buffer throw.
			int pos = (int)zLookup * Map.TextureWidth + (int)xLookup;
			pos *= BytesPerPixel;

			// Known issue : no bilinear interpolation.

			if (Is16Bit)
			{
				// 16-bit samples are little-endian, with the low byte first.
				int a = (MapBuffer[pos + 1] << 8);
				a += MapBuffer[pos];

				// Raw 32768 with Min -10 and Max 10 gives 0.5*20-10 = 0. Raw 65535 stays just
				// under MaxHeight.
				float height = (((float)a) / 65536) * (MaxHeight - MinHeight);
				height += MinHeight;

				// The factor is applied after the offset, so MinHeight is scaled too.
				return height * HeightFactor;
			}
			else
			{
				int a = (MapBuffer[pos]);

				// Only the first byte of each pixel is read. Raw 255 gives 255/256*20-10 ≈ 9.92.
				float height = (((float)a) / 256) * (MaxHeight - MinHeight);
				height += MinHeight;

				return height * HeightFactor;
			}
		}
	}
}
