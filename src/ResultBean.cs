using System.Collections.Generic;

namespace MusicPlayerUtils.Util
{
    /// <summary>
    /// One track found by TrackUtil.searchSpotify, or one video whose duration getDurations fills in.
    /// </summary>
    public class ResultBean
    {
        public string Id { get; set; }
        public string TrackName { get; set; }
        public string Url { get; set; }
        public string Type { get; set; }
        public string status { get; set; }
        public string Time { get; set; }
        public long Time_ms { get; set; }
        public string Artist_Name { get; set; }
        public string Album_Name { get; set; }
        public List<string> Images { get; set; }
    }
}
