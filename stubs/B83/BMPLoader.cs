// Stand-in for the B83 BMP loader: reads uncompressed 24-bit and 32-bit Windows bitmaps into a Texture2D.
// Any other file gives null.
using System;
using UnityEngine;

namespace B83.Image.BMP
{
    public class BMPImage
    {
        public int width, height;
        public Color32[] imageData;

        public Texture2D ToTexture2D()
        {
            var tex = new Texture2D(width, height);
            tex.SetPixels32(imageData);
            tex.Apply();
            return tex;
        }
    }

    public class BMPLoader
    {
        public BMPImage LoadBMP(byte[] data)
        {
            if (data == null || data.Length < 54 || data[0] != 'B' || data[1] != 'M') return null;
            int offset = BitConverter.ToInt32(data, 10);
            int width = BitConverter.ToInt32(data, 18);
            int height = BitConverter.ToInt32(data, 22);
            int bits = BitConverter.ToInt16(data, 28);
            int compression = BitConverter.ToInt32(data, 30);
            // 32-bit bitmaps may be stored as BI_BITFIELDS (3) in the usual BGRA order.
            if ((bits != 24 && bits != 32) || (compression != 0 && !(compression == 3 && bits == 32)) || width <= 0 || height == 0) return null;
            bool topDown = height < 0;
            height = Math.Abs(height);
            int bytes = bits / 8, stride = (width * bytes + 3) / 4 * 4;
            if (offset + (long)stride * height > data.Length) return null;
            var img = new BMPImage { width = width, height = height, imageData = new Color32[width * height] };
            for (int row = 0; row < height; row++)
            {
                // Texture rows run bottom to top, as the file's do unless it is stored top-down.
                int y = topDown ? height - 1 - row : row;
                int p = offset + row * stride;
                for (int x = 0; x < width; x++, p += bytes)
                    img.imageData[y * width + x] = new Color32(data[p + 2], data[p + 1], data[p], bits == 32 && compression == 3 ? data[p + 3] : (byte)255);
            }
            return img;
        }
    }
}
