// Stand-in for NAudio.Wave's WaveFormat, Mp3FileReader, WaveFormatConversionStream and WaveFileWriter: MP3 decoded by NLayer, written as 16-bit PCM WAV.
using System;
using System.Collections.Generic;
using System.IO;
using NLayer;

namespace NAudio.Wave
{
    public class WaveFormat
    {
        internal readonly int SampleRate, Channels;

        /// <summary>
        /// The bits argument is ignored here, unlike NAudio's WaveFormat, which keeps it as
        /// BitsPerSample; output from this stub is always 16-bit.
        /// </summary>
        public WaveFormat(int rate, int bits, int channels)
        {
            SampleRate = rate;
            Channels = channels;
        }
    }

    public class Mp3FileReader : IDisposable
    {
        readonly Stream stream;
        internal readonly MpegFile File;

        public Mp3FileReader(string path)
        {
            stream = System.IO.File.OpenRead(path);
            File = new MpegFile(stream);
        }

        public void Dispose()
        {
            File.Dispose();
            stream.Dispose();
        }
    }

    /// <summary>
    /// Downmixes the source to mono and resamples it by linear interpolation to 16-bit samples at the
    /// target rate, each repeated for the target's channels. Disposing it disposes the reader.
    /// </summary>
    public class WaveFormatConversionStream : IDisposable
    {
        internal readonly WaveFormat WaveFormat;
        readonly Mp3FileReader reader;

        public WaveFormatConversionStream(WaveFormat format, Mp3FileReader source)
        {
            WaveFormat = format;
            reader = source;
        }

        IEnumerable<float> Frames()
        {
            int ch = reader.File.Channels, n;
            float[] buf = new float[4608 * ch];
            while ((n = reader.File.ReadSamples(buf, 0, buf.Length)) > 0)
            {
                for (int i = 0; i + ch <= n; i += ch)
                {
                    float s = 0;
                    for (int c = 0; c < ch; c++) s += buf[i + c];
                    yield return s / ch;
                }
            }
        }

        internal IEnumerable<short> Samples()
        {
            double step = (double)reader.File.SampleRate / WaveFormat.SampleRate;
            IEnumerator<float> e = Frames().GetEnumerator();
            if (!e.MoveNext()) yield break;
            float a = e.Current;
            bool more = e.MoveNext();
            float b = more ? e.Current : a;
            for (double t = 0; ; t += step)
            {
                while (t >= 1)
                {
                    if (!more) yield break;
                    a = b;
                    more = e.MoveNext();
                    b = more ? e.Current : a;
                    t -= 1;
                }
                short v = (short)Math.Max(-32768, Math.Min(32767, Math.Round((a + (b - a) * t) * 32767)));
                for (int c = 0; c < WaveFormat.Channels; c++) yield return v;
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    public static class WaveFileWriter
    {
        /// <summary>
        /// Unlike NAudio's, which takes any wave provider and copies its format, this takes only
        /// the conversion stream and always writes a 16-bit PCM header.
        /// </summary>
        public static void CreateWaveFile(string path, WaveFormatConversionStream source)
        {
            WaveFormat f = source.WaveFormat;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new[] { 'R', 'I', 'F', 'F', '\0', '\0', '\0', '\0', 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)f.Channels);
                w.Write(f.SampleRate);
                w.Write(f.SampleRate * f.Channels * 2);
                w.Write((short)(f.Channels * 2));
                w.Write((short)16);
                w.Write(new[] { 'd', 'a', 't', 'a', '\0', '\0', '\0', '\0' });
                foreach (short s in source.Samples()) w.Write(s);
                int size = (int)w.BaseStream.Length;
                w.Seek(4, SeekOrigin.Begin);
                w.Write(size - 8);
                w.Seek(40, SeekOrigin.Begin);
                w.Write(size - 44);
            }
        }
    }
}
