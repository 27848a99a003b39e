/*
 * Tests the TrackUtil calls that need no network: time formatting, and audio extraction from FLV
 * bytes built in memory, read both from a seekable stream and through gzip, which can't seek.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using MusicPlayerUtils.Util;
using Xunit;

public class OfflineCallsTests
{
    /// <summary>
    /// 90000 s is 25 hours yet expects 01:00:00, so whole days are dropped, and times under an hour
    /// leave the hour field out.
    /// </summary>
    [Theory]
    [InlineData(45, false, "00:45")]
    [InlineData(75, false, "01:15")]
    [InlineData(3605, false, "01:00:05")]
    [InlineData(90000, false, "01:00:00")]
    [InlineData(75000, true, "01:15")]
    public void FormatTime_AsCommented(double value, bool milliseconds, string expected)
    {
        Assert.Equal(expected, milliseconds ? TrackUtil.FormatTimeMS(value) : TrackUtil.FormatTime(value));
    }

    /// <summary>
    /// FLV header: signature, version 1, flags (4 for audio, 1 for video, so 5 means both), then
    /// header size 9 as a big-endian 32-bit number.
    /// </summary>
    static MemoryStream Flv(byte flags, params byte[] tags) =>
        new MemoryStream(new byte[] { (byte)'F', (byte)'L', (byte)'V', 1, flags, 0, 0, 0, 9 }.Concat(tags).ToArray());

    [Fact]
    public void ExtractAudio2_KeepsAudioDataLessItsFirstByte()
    {
        // Each tag is its type (8 audio, 9 video), a 3-byte data size, 4 timestamp bytes, 3 stream
        // id bytes and its data, followed by its size plus 11 (13, 15).
        byte[] tags =
        {
            0, 0, 0, 0,
            9, 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0x17, 0x01, 0, 0, 0, 13, // video tag, 2 data bytes
            8, 0, 0, 4, 0, 0, 0, 0, 0, 0, 0, 0xAF, 1, 2, 3, 0, 0, 0, 15, // audio tag, 4 data bytes
        };
        Assert.Equal(new byte[] { 1, 2, 3 }, TrackUtil.ExtractAudio2(Flv(5, tags)));
        // A stream that can't seek, such as a download or a gzip'd file, must give the same audio.
        var packed = new MemoryStream();
        using (var gzip = new GZipStream(packed, CompressionMode.Compress, true))
            Flv(5, tags).CopyTo(gzip);
        packed.Position = 0;
        Assert.Equal(new byte[] { 1, 2, 3 }, TrackUtil.ExtractAudio2(new GZipStream(packed, CompressionMode.Decompress)));
    }

    [Fact]
    public void ExtractAudio2_RejectsNonFlvAndVideoOnly()
    {
        Assert.Throws<IOException>(() => TrackUtil.ExtractAudio2(new MemoryStream(new byte[] { (byte)'A', (byte)'B', (byte)'C', 1, 5 })));
        var ex = Assert.Throws<IOException>(() => TrackUtil.ExtractAudio2(Flv(1)));
        Assert.Equal("No Audio Stream", ex.Message);
    }
}
