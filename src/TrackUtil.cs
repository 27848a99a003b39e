using System.ComponentModel;
using System.IO;
using System.Net;
using System;
using System.Linq;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace MusicPlayerUtils.Util
{
    public class TrackUtil
    {
        /// <summary>
        /// Address of the YouTube Data API v3 that getVideoId, getDurations and getDuration call.
        /// </summary>
        public static string YouTubeApiUrl = "https://www.googleapis.com/youtube/v3/";

        /// <summary>
        /// Generate a track duration for search sing spotify
        /// </summary>
        /// <param name="videoBean">Results whose video durations are filled in</param>
        public static BindingList<ResultBean> getDurations(BindingList<ResultBean> videoBean)
        {

            string commaVideoIds = null;

            foreach (ResultBean res in videoBean)
            {

                // Each id is followed by a comma. With an empty list, commaVideoIds stays null and
                // the id parameter is sent empty.
                commaVideoIds = commaVideoIds + res.Id + ",";


            }


            string url_Durations = YouTubeApiUrl + "videos?id="+ commaVideoIds + "&key=YOUR_API_KEY&part=contentDetails";

            string jsonDurations = null;

            try
            {
                WebClient webClient = new WebClient();
                jsonDurations = webClient.DownloadString(url_Durations);

            }
            catch (Exception ex)
            {

                throw ex;

            }

            if (jsonDurations != null)
            {


                // Generate json object
                dynamic val_durations = JsonConvert.DeserializeObject(jsonDurations);


                try
                {

                    // Get Items
                    dynamic items_durations = val_durations.items;


                    if (items_durations != null)
                    {
                        foreach (dynamic itm_duration in items_durations)
                        {

                            // Durations are matched to results by the id each item carries, as the
                            // response leaves out unknown or removed videos. A result whose video
                            // is left out keeps its Time.
                            string itemId = itm_duration.id;

                            // This is the duration text exactly as the API returns it, ISO 8601
                            // such as "PT4M13S", not a FormatTime string.
                            foreach (ResultBean videoResult_dura in videoBean.Where(r => r.Id == itemId))
                                videoResult_dura.Time =  itm_duration.contentDetails.duration;





                        }

                    }


                }
                catch
                {

                }
            }

            return videoBean;

        }


        /// <summary>
        /// Generate a track duration for search sing spotify
        /// </summary>
        /// <param name="id">Id of the video</param>
        public static string getDuration(string id)
        {

            string duration = null;
            string url_Durations = YouTubeApiUrl + "videos?id=" + id + "&key=YOUR_API_KEY&part=contentDetails";

            string jsonDurations = null;

            try
            {
                WebClient webClient = new WebClient();
                jsonDurations = webClient.DownloadString(url_Durations);

            }
            catch (Exception ex)
            {

                throw ex;

            }

            if (jsonDurations != null)
            {


                // Generate json object
                dynamic val_durations = JsonConvert.DeserializeObject(jsonDurations);

                try
                {

                    // Get Items
                    dynamic items_durations = val_durations.items;



                    if (items_durations != null)
                    {
                        foreach (dynamic itm_duration in items_durations)
                        {
                           
                            // Only the first item is used. The result stays null if the response
                            // has no items or parsing fails.
                            duration =  itm_duration.contentDetails.duration;

                           
                            break;


                        }

                    }


                }
                catch
                {

                }
            }

            return duration;

        }


        /// <summary>
        /// TimeSpan.Hours is 0-23, so whole days are dropped: 90000 s (25 h) gives "01:00:00".
        /// Other examples: 45 gives "00:45", 75 gives "01:15", and 3605 falls through to
        /// "01:00:05".
        /// </summary>
        public static string FormatTime(double sec)
        {
            TimeSpan time = TimeSpan.FromSeconds(sec);
            if (time.Minutes > 0 && time.Hours > 0)
                return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            if (time.Minutes > 0 && time.Hours == 0)
                return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            if (time.Minutes == 0 && time.Hours == 0)
                return string.Format("00:{0:D2}", time.Seconds);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }

        /// <summary>
        /// This matches FormatTime but takes milliseconds: 75000 gives "01:15".
        /// </summary>
        public static string FormatTimeMS(double milisec)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(milisec);
            if (time.Minutes > 0 && time.Hours > 0)
                return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            if (time.Minutes > 0 && time.Hours == 0)
                return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            if (time.Minutes == 0 && time.Hours == 0)
                return string.Format("00:{0:D2}", time.Seconds);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }


        /// <summary>
        /// Find Tracks in Spotify using with a given url
        /// </summary>
        /// <param name="url"></param>
        /// <returns>List of Song Objects containing information</returns>
        public static BindingList<ResultBean> searchSpotify(string url)
        {
            string searchContent = null;

            try
            {
                WebClient wc = new WebClient();
                searchContent = wc.DownloadString(url);
            }
            catch (Exception ex)
            {

                throw ex;

            }

            if (searchContent != null)
            {

                //Generate Json object with search content
                dynamic json_searchContent = JsonConvert.DeserializeObject(searchContent);









                BindingList<ResultBean> resultBean = new BindingList<ResultBean>();
                try
                {

                    // Get Items
                    dynamic items = json_searchContent.tracks;



                    if (items != null)
                    {
                        foreach (dynamic itm in items.items)
                        {

                            // A track missing any field used here is skipped by this catch. An
                            // empty artists array does this too. The other tracks are still
                            // returned.
                            try
                            {
                                ResultBean itemResult = new ResultBean();

                                // Get track's Name
                                itemResult.TrackName = itm.name;
                                // Get track's Id
                                itemResult.Id = itm.id;
                                // Get track's URL
                                itemResult.Url = null;
                                // Get track's Type
                                itemResult.Type = "Tracks";


                                itemResult.status = "Loading..";


                                // Get track's Time in ms
                                itemResult.Time_ms = itm.duration_ms;

                                // Parse time in duration_ms 
                                itemResult.Time = FormatTimeMS(itemResult.Time_ms);

                                // Get track's Artist Name
                                itemResult.Artist_Name = itm.artists[0].name;
                                // Get track's Album Name
                                itemResult.Album_Name = itm.album.name;
                                // Get track's image url
                                var album = itm.album;

                                List<string> listImagesIcon = new List<string>();




                                if (album != null)
                                {


                                    foreach (dynamic img in album.images)
                                    {




                                        if (img != null)
                                        {



                                            listImagesIcon.Add((string)img.url);

                                        }


                                    }





                                }

                                // Set entire list of images as string
                                itemResult.Images = listImagesIcon;


                                resultBean.Add(itemResult);
                            }
                            catch
                            {

                            }


                        }

                    }


                }
                catch (Exception ex)
                {

                    throw ex;

                }



                return resultBean;



            }
            // null means the download gave no content. A response with no tracks gives an empty
            // list instead.
            return null;
        }

        /// <summary>
        /// Search for Tracks on YouTube
        /// </summary>
        /// <param name="artistName">Name of the Artist</param>
        /// <param name="albumName">Name of the Album</param>
        /// <param name="trackName">Name of the Track</param>
        public static string getVideoId(string artistName, string albumName, string trackName)
        {

            string url = YouTubeApiUrl + "search?part=snippet&key=YOUR_API_KEY&q=";


            // The query is "artist - track", escaped for use in the URL.
            url = url + Uri.EscapeDataString(artistName + " - " + trackName);



            string downloadVideoUrls = null;

            try
            {
                WebClient webClient = new WebClient();
                downloadVideoUrls = webClient.DownloadString(url);

            }
            catch (Exception ex)
            {

                throw ex;

            }
            if (downloadVideoUrls != null)
            {


                try
                {

                    dynamic json_getIndividualVideoUrls = JsonConvert.DeserializeObject(downloadVideoUrls);

                    dynamic items_individualVideoUrl = json_getIndividualVideoUrls.items;
                    foreach (dynamic itm_result in items_individualVideoUrl)
                    {


                        // Dowload only and only the videos [not the playlists and other Media]
                        var url_kind_type = (string)itm_result.id.kind;



                        // Search results also include channels and playlists, which have no
                        // videoId.
                        if (url_kind_type == "youtube#video")
                        {


                            return (string)itm_result.id.videoId;






                        }








                    }

                }
                catch (Exception ex)
                {

                    throw ex;

                }





            }
            // This is reached when no result is a video.
            return null;
        }




        public static byte[] ExtractAudio2(Stream stream)
        {
            BinaryReader br = new BinaryReader(stream);

            // make sure if we are dealing with a flv file.
            if (br.ReadChar() != 'F' || br.ReadChar() != 'L' || br.ReadChar() != 'V')
                throw new IOException("The file is not a FLV file.");

            // skip the version byte of the header
            br.ReadByte();

            // get the flag about audio tag existence.
            byte flag = br.ReadByte();


            // Bit 2 of the FLV flags byte marks audio and bit 0 marks video, so 4 is audio only
            // and 5 is audio plus video. Any other value is rejected here.
            if ((flag != 5) && (flag != 4))
                throw new IOException("No Audio Stream");

            // read 4 bytes ( typically 0 0 0 9 in the 9-byte header ).
            br.ReadInt32();



            List<byte> byts = new List<byte>();


            // The loop only ends through the catch. Reading past the end of the stream throws, and
            // everything collected so far is returned.
            while (true)
            {
                try
                {

                    // skip the Previous Tag Size.
                    br.ReadInt32();

                    // get the tag type.
                    var tagType = br.ReadByte();

                    // only interested in packets with audio content,
                    // skip if the packet doesn't contain any audio data ( type 8 )
                    while (tagType != 8)
                    {
                        // The tag type and 3-byte data size are already read. That leaves 7 header
                        // bytes (timestamp 4, stream id 3), the data, and the next 4-byte
                        // previous-tag-size. This is data size + 11, so the next ReadByte lands on
                        // the next tag type. Example: size 100 skips 111 bytes.
                        long length = ReadNext3Bytes(br) + 11;
                        br.ReadBytes((int)length);
                        tagType = br.ReadByte();
                    }

                    // get the packet data length.
                    var packetLength = ReadNext3Bytes(br);
                    // These reads consume the 3-byte timestamp plus its extension byte, then the
                    // 3-byte stream id, finishing the 11-byte tag header.
                    br.ReadInt32();
                    ReadNext3Bytes(br);
                    // This is the first data byte, the audio format/rate header, so the loop below
                    // copies only packetLength - 1 bytes of raw audio.
                    br.ReadByte();

                    for (int i = 0; i < packetLength - 1; i++)
                    {
                        byts.Add(br.ReadByte());
                    }
                }
                catch { break; }
            }

            return byts.ToArray();
        }

        /// <summary>
        /// Reads the 3-byte the unsigned integer into a 4-byte integer.
        /// </summary>
        /// <param name="reader"></param>
        private static long ReadNext3Bytes(BinaryReader reader)
        {
            try
            {
                // This is big-endian, as FLV uses. Example: 0x00 0x01 0x02 gives 258. The largest
                // value is 16,777,215.
                return (reader.ReadByte() * 65536) + (reader.ReadByte() * 256) + reader.ReadByte();
            }
            catch
            {
                // This is returned when the stream ends mid-read. The skip loop then moves 11
                // bytes forward and the next read ends extraction.
                return 0;
            }
        }


    }
}
