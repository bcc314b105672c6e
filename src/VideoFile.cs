using System;
using System.Text.RegularExpressions;

namespace Video_Container_Changer
{
    /// <summary>
    /// The media probe behind VFile: reads what the ffmpeg on PATH prints of a file with "-i".
    /// </summary>
    class VideoFile
    {
        public string VideoFormat;
        public string AudioFormat;
        public TimeSpan Duration;

        public VideoFile(string Path)
        {
            FFmpegInfo FFmpeg = new FFmpegInfo("ffmpeg");
            FFmpeg.RunProcess("-i \"" + Path + "\"");
            string Probe = FFmpeg.FFmpegInfoFilter;
            // Without a Duration line ffmpeg could not read the file: Parse("") throws, and VFile logs it.
            Duration = TimeSpan.Parse(Regex.Match(Probe, @"Duration: (\d+:\d\d:\d\d\.\d+)").Groups[1].Value);
            // A missing stream leaves its format "".
            VideoFormat = Regex.Match(Probe, @"Video: ([^\s,]+)").Groups[1].Value;
            AudioFormat = Regex.Match(Probe, @"Audio: ([^,\r\n]*)").Groups[1].Value;
        }
    }
}
