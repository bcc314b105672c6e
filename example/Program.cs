/*
 * Runs the library's example end to end. It checks the given ffmpeg build, loads the video into a
 * VFile, applies the optional trim and audio flags, and prints the resulting ffmpeg options and
 * anything SaveSetting logged.
 */
using System;
using System.IO;

namespace Video_Container_Changer
{
    /// <summary>
    /// The library's example: Example.exe FFMPEG VIDEO [START END] [-an]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Example.exe FFMPEG VIDEO [START END] [-an]");
                return 2;
            }
            FFmpegInfo FFmpeg = new FFmpegInfo(args[0]);
            // The FFchk, version, date and H264 queries below read what this run captured, so it
            // must come first.
            FFmpeg.RunProcess("-bsfs");
            Console.WriteLine("ffmpeg: " + FFmpeg.FFchk());
            Console.WriteLine("version:" + FFmpeg.FFmpegGetVersion());
            Console.WriteLine("date:" + FFmpeg.FFmpegGetDate());
            Console.WriteLine(FFmpeg.H264Check());

            // Converts bytes to megabytes, so 3145728 bytes gives 3.0; a missing file gives 0, and
            // VFile then logs it and leaves Info null.
            double Size = File.Exists(args[1]) ? new FileInfo(args[1]).Length / 1048576.0 : 0;
            VFile Video = new VFile(args[1], Size);
            if (Video.Info != null)
            {
                if (args.Length >= 4)
                {
                    Video.Start_Du = TimeSpan.Parse(args[2]);
                    Video.End_Du = TimeSpan.Parse(args[3]);
                }
                // Requiring an index above 1 keeps FFMPEG and VIDEO themselves from counting as
                // the flag.
                Video.Audio_Dis = Array.IndexOf(args, "-an") > 1;
                Console.WriteLine("file: " + Video.Filename);
                Console.WriteLine("video: " + Video.Vcodec + ", audio: " + Video.Acodec + ", duration: " + Video.Info.Duration);
                Console.WriteLine("options:" + Video.Duration_Settings + Video.Audio_Settings + Video.FfEx);
            }
            Console.Write(SaveSetting.ERROR_LOG);
            // Exit code 1 means the video was unreadable; 2 means bad usage.
            return Video.Info == null ? 1 : 0;
        }
    }
}
