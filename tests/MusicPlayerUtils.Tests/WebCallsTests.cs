using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ApiStub;
using MusicPlayerUtils.Util;
using Xunit;

// Starts the stand-in of both web APIs on a free loopback port and points TrackUtil at it.
public class StandInFixture : IDisposable
{
    public readonly string Url;
    readonly ApiServer server;

    public StandInFixture()
    {
        // Port 0 makes the OS pick a free port, and the probe is stopped so that the HttpListener
        // can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server = new ApiServer(Url);
        TrackUtil.YouTubeApiUrl = Url + "youtube/v3/";
    }

    public void Dispose() => server.Dispose();
}

public class WebCallsTests : IClassFixture<StandInFixture>
{
    readonly string url;

    public WebCallsTests(StandInFixture standIn) => url = standIn.Url;

    [Fact]
    public void SearchSpotify_ReturnsMatchingTracksAndSkipsOneWithNoArtist()
    {
        var tracks = TrackUtil.searchSpotify(url + "v1/search?q=low%20water&type=track");
        Assert.Equal(new[] { "t1", "t2" }, tracks.Select(t => t.Id));
        var first = tracks[0];
        // Time_ms 253000 is 253 s, shown as 04:13.
        Assert.Equal(("Blue Harbour", "The Tides", "Low Water", "04:13", 253000L, "Tracks", "Loading.."),
            (first.TrackName, first.Artist_Name, first.Album_Name, first.Time, first.Time_ms, first.Type, first.status));
        Assert.Equal(new[] { "http://img.test/low-640.jpg", "http://img.test/low-64.jpg" }, first.Images);
        Assert.Empty(TrackUtil.searchSpotify(url + "v1/search?q=nothing%20here&type=track"));
    }

    [Fact]
    public void GetVideoId_PassesOverChannelAndGivesNullWithoutVideo()
    {
        Assert.Equal("vidBlueHarbour", TrackUtil.getVideoId("The Tides", "Low Water", "Blue Harbour"));
        // Null is expected when the search finds no video, even when other kinds of result, such
        // as channels, match.
        Assert.Null(TrackUtil.getVideoId("Neon Coast", "Afterglow", "Night Drive"));
    }

    [Fact]
    public void GetDurations_FillsTimeById_GetDurationGivesOneOrNull()
    {
        // The response leaves the unknown id out, so later durations must not shift onto it.
        var videos = new BindingList<ResultBean> { new ResultBean { Id = "vidHarbourLights" }, new ResultBean { Id = "unknown" }, new ResultBean { Id = "vidBlueHarbour" } };
        // Durations come back in request order, with null where the response has no item for that
        // id.
        Assert.Equal(new[] { "PT3M7S", null, "PT4M13S" }, TrackUtil.getDurations(videos).Select(v => v.Time));
        Assert.Equal("PT4M13S", TrackUtil.getDuration("vidBlueHarbour"));
        Assert.Null(TrackUtil.getDuration("unknown"));
    }
}
