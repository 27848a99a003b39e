// The library's one short example: uses every call of TrackUtil, as a music player would.
// Arguments: a Spotify search URL, the YouTube API address, and optionally an FLV file and an output file.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MusicPlayerUtils.Util;

class Program
{
    static void Main(string[] args)
    {
        TrackUtil.YouTubeApiUrl = args[1];

        BindingList<ResultBean> tracks = TrackUtil.searchSpotify(args[0]);
        foreach (ResultBean track in tracks)
            Console.WriteLine($"{track.Artist_Name} - {track.TrackName} ({track.Album_Name}) {track.Time}");
        Console.WriteLine("Total time: " + TrackUtil.FormatTime(tracks.Sum(t => t.Time_ms) / 1000.0));

        var videos = new BindingList<ResultBean>();
        foreach (ResultBean track in tracks)
        {
            string videoId = TrackUtil.getVideoId(track.Artist_Name, track.Album_Name, track.TrackName);
            Console.WriteLine($"{track.TrackName}: video {videoId ?? "not found"}");
            if (videoId != null)
                videos.Add(new ResultBean { Id = videoId });
        }

        if (videos.Count > 0)
        {
            foreach (ResultBean video in TrackUtil.getDurations(videos))
                Console.WriteLine($"Duration of {video.Id}: {video.Time}");
            Console.WriteLine($"Duration of {videos[0].Id} alone: {TrackUtil.getDuration(videos[0].Id)}");
        }

        if (args.Length > 3)
        {
            byte[] audio;
            using (FileStream flv = File.OpenRead(args[2]))
                audio = TrackUtil.ExtractAudio2(flv);
            File.WriteAllBytes(args[3], audio);
            Console.WriteLine($"Wrote {audio.Length} bytes of audio to {args[3]}");
        }
    }
}
