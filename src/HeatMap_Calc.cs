using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace HeatMap_Calc
{
    /// <summary>
    /// Draws the gaze log on screen-sized PNGs with a transparent background. Each row of the log is
    /// one sample, column 0 x and column 1 y, in screen pixels with the origin at the bottom left, so
    /// y is flipped for the image.
    /// </summary>
    public class Calc_Class
    {
        /// <summary>
        /// Writes name_HM.png (heat map), name_Line.png (gaze path) and name_Both.png (both), one for
        /// each flag set, to YOUR_RECORD under the working directory, or to folder when it is not empty.
        /// </summary>
        public void Calc(int[,] pos, int[] resolution, int count, int radius, bool heatmap, bool line, bool both, string name, string folder)
        {
            string dir = folder == "" ? "YOUR_RECORD" : folder;
            Directory.CreateDirectory(dir);
            if (heatmap)
                Save(Heat(pos, resolution, count, radius), Path.Combine(dir, name + "_HM.png"));
            if (line)
                Save(Line(new Bitmap(resolution[0], resolution[1]), pos, count), Path.Combine(dir, name + "_Line.png"));
            if (both)
                Save(Line(Heat(pos, resolution, count, radius), pos, count), Path.Combine(dir, name + "_Both.png"));
        }

        void Save(Bitmap bmp, string path)
        {
            bmp.Save(path, ImageFormat.Png);
            bmp.Dispose();
        }

        /// <summary>
        /// Each point adds 1 - d / radius to every pixel closer than radius; the sums are scaled by the
        /// largest one and coloured blue, green, yellow, red, more opaque as they grow.
        /// </summary>
        Bitmap Heat(int[,] pos, int[] resolution, int count, int radius)
        {
            int w = resolution[0], h = resolution[1];
            float[] heat = new float[w * h];
            float max = 0;
            for (int i = 0; i < count; i++)
            {
                int px = pos[i, 0], py = h - 1 - pos[i, 1];
                for (int y = Math.Max(0, py - radius); y <= Math.Min(h - 1, py + radius); y++)
                    for (int x = Math.Max(0, px - radius); x <= Math.Min(w - 1, px + radius); x++)
                    {
                        double d = Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
                        if (d >= radius) continue;
                        heat[y * w + x] += (float)(1 - d / radius);
                        max = Math.Max(max, heat[y * w + x]);
                    }
            }

            int[] argb = new int[w * h];
            for (int p = 0; p < argb.Length; p++)
            {
                if (heat[p] == 0) continue;
                float t = heat[p] / max * 3;
                int a = 80 + (int)(175 * heat[p] / max);
                if (t < 1) argb[p] = Color.FromArgb(a, 0, (int)(255 * t), (int)(255 * (1 - t))).ToArgb();
                else if (t < 2) argb[p] = Color.FromArgb(a, (int)(255 * (t - 1)), 255, 0).ToArgb();
                else argb[p] = Color.FromArgb(a, 255, (int)(255 * (3 - t)), 0).ToArgb();
            }
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, data.Scan0, argb.Length);
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>
        /// Joins each sample to the next with a black line drawn over bmp.
        /// </summary>
        Bitmap Line(Bitmap bmp, int[,] pos, int count)
        {
            int h = bmp.Height;
            Graphics g = Graphics.FromImage(bmp);
            Pen pen = new Pen(Color.Black, 2);
            for (int i = 1; i < count; i++)
                g.DrawLine(pen, pos[i - 1, 0], h - 1 - pos[i - 1, 1], pos[i, 0], h - 1 - pos[i, 1]);
            pen.Dispose();
            g.Dispose();
            return bmp;
        }
    }
}
