// Stand-in for Unity's AudioClip (Unity engine, not here): no samples are kept; the length comes from a WAV header, or is 1 s for a blank clip.
using System;
using System.Buffers.Binary;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int m_Samples = 44100;
        private int m_Frequency = 44100;

        internal AudioClip() { }

        public float length => m_Frequency > 0 ? m_Samples / (float)m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }

        internal static AudioClip Blank(string name) => Create(name, 44100, 1, 44100, false);

        // Reads channels, sample rate and the data size from a RIFF/WAVE header; anything else gives a blank clip.
        internal static AudioClip FromWav(string name, byte[] data)
        {
            if (data == null || data.Length < 12 || Tag(data, 0) != "RIFF" || Tag(data, 8) != "WAVE") return Blank(name);
            int channels = 0, rate = 0, align = 0;
            long dataLen = -1;
            long pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = Tag(data, (int)pos);
                long size = BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan((int)pos + 4, 4));
                long body = pos + 8;
                if (id == "fmt " && body + 16 <= data.Length)
                {
                    channels = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan((int)body + 2, 2));
                    rate = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan((int)body + 4, 4));
                    align = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan((int)body + 12, 2));
                }
                else if (id == "data")
                {
                    dataLen = Math.Min(size, data.Length - body);
                    break;
                }
                pos = body + size + (size & 1);
            }
            if (channels <= 0 || rate <= 0 || align <= 0 || dataLen < 0) return Blank(name);
            return Create(name, (int)(dataLen / align), channels, rate, false);
        }

        private static string Tag(byte[] d, int i) => Encoding.ASCII.GetString(d, i, 4);
    }
}
