/*
 * Converts between Unity AudioClip float samples and 16-bit PCM WAV data. Wav_SaveAs reads a
 * clip's interleaved samples, scales each to a short and writes them after a 44-byte header built
 * by Wav_GenerateHeader. Wav_Load reads that same fixed header layout back, takes the sample rate,
 * channel count and data size from fixed offsets, and rebuilds a clip from it. Wav_AdjustHeader
 * rewrites the two size fields of a header already written to a stream, once the final data length
 * is known. Samples_TrimSilence drops leading frames whose loudest channel stays at or below a
 * threshold.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AudioHelper
{
    /// <summary>
    /// Size of the header Wav_GenerateHeader produces: 12 bytes of RIFF descriptor, 24 bytes of fmt
    /// chunk and 8 bytes of data chunk header.
    /// </summary>
    public const int WAV_HEADER_SIZE = 44;
    /// <summary>
    /// Byte offset of the RIFF size field, which follows the four-byte "RIFF" tag.
    /// </summary>
    public const int WAV_HEADER_POS_CHUNKSIZE = 4;
    /// <summary>
    /// Samples are stored as 16-bit PCM, so each sample value takes two bytes.
    /// </summary>
    public const int BYTES_PER_SAMPLE = 2;

    /// <summary>
    /// Works frame by frame, because pData is interleaved and each step of pChannels covers one
    /// value per channel. Example: with pChannels 2 and pThresh 0.1, the data [0, 0.05, 0.2, 0]
    /// gives offset 2 and returns [0.2, 0]. If no frame rises above the threshold, the offset
    /// becomes the full length and an empty array is returned.
    /// </summary>
    public static float[] Samples_TrimSilence(float[] pData, int pChannels, float pThresh)
    {
        int i, j;
        float absVal;
        int offset = 0;
        bool trimmed = false;
        for (i = 0; i < pData.Length; i += pChannels)
        {
            absVal = 0;
            // Keeps the largest absolute value among the frame's channels, so a frame counts as
            // sound when any one channel is above the threshold.
            for (j = 0; j < pChannels; j++) absVal = Mathf.Abs(pData[i + j]) > absVal ? Mathf.Abs(pData[i+j]): absVal;
            if(absVal > pThresh)
            {
                offset = i;
                trimmed = true;
                break;
            }
        }
        if (!trimmed) offset = pData.Length;
        // Copies the input into a list so the caller's array is left unchanged; RemoveRange then
        // drops the silent prefix.
        List<float> trimmedData = new List<float>(pData);
        trimmedData.RemoveRange(0, offset);
        return trimmedData.ToArray();
    }

    public static void Wav_SaveAs(string pPath, AudioClip pClip, float pVolume = 1)
    {
        int i;
        // GetData fills an interleaved buffer, so its length is frames times channels.
        float[] samples = new float[pClip.samples * pClip.channels];
        pClip.GetData(samples, 0);
        byte[] outStream = new byte[samples.Length * BYTES_PER_SAMPLE];
        for (i = 0; i < samples.Length; i++)
        {
            // Maps a float in -1..1 to a signed 16-bit value, scaled by pVolume, then writes its
            // two bytes at the sample's slot in the output buffer.
            byte[] buffer = BitConverter.GetBytes((short)Mathf.FloorToInt(samples[i] * 32767 * pVolume));
            buffer.CopyTo(outStream, i * BYTES_PER_SAMPLE);
        }
        FileStream fileStream = new FileStream(pPath, FileMode.Create);
        // The header's size fields are derived from the byte length of the sample data, not from
        // the sample count.
        byte[] header = Wav_GenerateHeader(outStream.Length, pClip.frequency, pClip.channels, BYTES_PER_SAMPLE);
        fileStream.Write(header, 0, header.Length);
        fileStream.Write(outStream, 0, outStream.Length);
        fileStream.Close();
    }

    /// <summary>
    /// Builds the 44-byte header for uncompressed PCM. The RIFF size is the file length minus 8:
    /// for 1000 data bytes it is 1000 - 8 + 44 = 1036. The bits-per-sample field is written as 16,
    /// while byte rate and block align are computed from pBytesPerSample.
    /// </summary>
    public static byte[] Wav_GenerateHeader(int pDataSize, int pFrequencey, int pChannels = 2, int pBytesPerSample = 2)
    {
        List<byte> htStream = new List<byte>();
        htStream.AddRange(Encoding.UTF8.GetBytes("RIFF"));
        htStream.AddRange(BitConverter.GetBytes(pDataSize - 8 + AudioHelper.WAV_HEADER_SIZE));
        htStream.AddRange(Encoding.UTF8.GetBytes("WAVE"));
        htStream.AddRange(Encoding.UTF8.GetBytes("fmt "));
        htStream.AddRange(BitConverter.GetBytes(16)); //Chunk Size
        htStream.AddRange(BitConverter.GetBytes((UInt16)1)); //Audio format
        htStream.AddRange(BitConverter.GetBytes((UInt16)pChannels)); //Number of channels
        htStream.AddRange(BitConverter.GetBytes(pFrequencey)); //Sample rate
        // Bytes per second: 44100 Hz with 2 bytes per sample and 2 channels gives 176400.
        htStream.AddRange(BitConverter.GetBytes(pFrequencey * pBytesPerSample * pChannels)); //Bit Rate
        htStream.AddRange(BitConverter.GetBytes((Int16)(pChannels * pBytesPerSample))); //Block align
        htStream.AddRange(BitConverter.GetBytes((UInt16)16)); //Bits per sample
        htStream.AddRange(Encoding.UTF8.GetBytes("data"));
        htStream.AddRange(BitConverter.GetBytes(pDataSize));

        return htStream.ToArray();
    }

    /// <summary>
    /// Patches the RIFF size at offset 4 and the data size at offset 40 of a header already in
    /// pStream, using the same formula as Wav_GenerateHeader. The stream position is left just
    /// after the data size field.
    /// </summary>
    public static void Wav_AdjustHeader(FileStream pStream, int pDataSize)
    {
        pStream.Position = AudioHelper.WAV_HEADER_POS_CHUNKSIZE;
        pStream.Write(BitConverter.GetBytes(pDataSize - 8 + AudioHelper.WAV_HEADER_SIZE), 0, 4);

        pStream.Position = 40;
        pStream.Write(BitConverter.GetBytes(pDataSize), 0, 4);
    }

    /// <summary>
    /// Expects the fixed 44-byte layout that Wav_GenerateHeader writes: channels at offset 22,
    /// sample rate at 24 and data byte count at 40. pMaxTime caps the loaded length in seconds, one
    /// hour by default. Returns null when the file does not exist.
    /// </summary>
    public static AudioClip Wav_Load(string pPath, float pMaxTime = 60 * 60)
    {
        int i;
        AudioClip clip = null;
        byte[] headerBuffer = new byte[AudioHelper.WAV_HEADER_SIZE];
        float[] floatBuffer;
        int count = 0;
        if (File.Exists(pPath))
        {
            FileStream stream = new FileStream(pPath, FileMode.Open);
            stream.Read(headerBuffer, 0, AudioHelper.WAV_HEADER_SIZE);
            int frequency = BitConverter.ToInt32(headerBuffer, 24);
            int channels = BitConverter.ToUInt16(headerBuffer, 22);
            int sampleCount = BitConverter.ToInt32(headerBuffer, 40) / BYTES_PER_SAMPLE;
            // Caps the number of sample values read; for example, 10 seconds at 44100 Hz in stereo
            // allows 882000 values.
            int readCount = (int)Mathf.Min(sampleCount, pMaxTime * (frequency * channels));
            byte[] dataBuffer = new byte[readCount*BYTES_PER_SAMPLE];
            stream.Read(dataBuffer, 0, dataBuffer.Length);
            stream.Close();
            stream.Dispose();
            stream = null;
            floatBuffer = new float[dataBuffer.Length / BYTES_PER_SAMPLE];
            for (i = 0; i < dataBuffer.Length; i += BYTES_PER_SAMPLE)
            {
                short sample = BitConverter.ToInt16(dataBuffer, i);
                // Reverses the save scaling, mapping each short back to roughly -1..1.
                floatBuffer[count] = sample / 32767f;
                count++;
            }
            // AudioClip.Create takes its length in frames, so the interleaved value count is
            // divided by the channel count; the clip's name comes from MathHelper.ShortUniqueID.
            clip = AudioClip.Create(MathHelper.ShortUniqueID(), floatBuffer.Length / channels, channels, frequency, false);
            clip.SetData(floatBuffer, 0);
        }
        return clip;
    }
}
