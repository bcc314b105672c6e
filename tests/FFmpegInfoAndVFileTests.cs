/*
 * Makes short clips with the ffmpeg on PATH, then checks FFmpegInfo's banner parsing, how VFile
 * reads codecs and duration, failure logging, and the option strings VFile builds. SaveSetting's
 * error counter and log are static and shared, so each failure test compares the counter before
 * and after instead of using absolute values.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Video_Container_Changer
{
    /// <summary>
    /// One class, so that the tests run one after another on the shared SaveSetting log.
    /// Clips are made here with the ffmpeg on PATH.
    /// </summary>
    public class FFmpegInfoAndVFileTests
    {
        /// <summary>
        /// Writes to the temp folder, overwriting any old clip, encoding H264 and AAC, and stops at
        /// the shortest input. It waits for ffmpeg to exit and returns the path even if encoding
        /// failed.
        /// </summary>
        static string Clip(string Name, string Inputs)
        {
            string Output = Path.Combine(Path.GetTempPath(), Name);
            Process.Start(new ProcessStartInfo("ffmpeg", "-v error -y " + Inputs + " -c:v libx264 -c:a aac -shortest \"" + Output + "\"") { UseShellExecute = false }).WaitForExit();
            return Output;
        }

        /// <summary>
        /// Built once for the class: a 3-second 160x120 test pattern with a 3-second sine tone, so
        /// the clip lasts exactly 3 seconds.
        /// </summary>
        static readonly string Video = Clip("vcc-av.mp4", "-f lavfi -i testsrc=duration=3:size=160x120:rate=10 -f lavfi -i sine=duration=3");

        [Fact]
        public void FFmpegBuildIsCheckedAndAMissingOneLogged()
        {
            FFmpegInfo FFmpeg = new FFmpegInfo("ffmpeg");
            FFmpeg.RunProcess("-bsfs");
            Assert.Equal("true", FFmpeg.FFchk());
            Assert.StartsWith(" 5.", FFmpeg.FFmpegGetVersion());
            Assert.Equal("", FFmpeg.FFmpegGetDate());
            Assert.Equal("H264 Level Change Not-Available", FFmpeg.H264Check());
            // "-h full" writes far more to stdout than a pipe holds while stderr is being read.
            Assert.True(System.Threading.Tasks.Task.Run(() => FFmpeg.RunProcess("-h full")).Wait(30000));
            Assert.Equal("true", FFmpeg.FFchk());

            // A path that can't be started yields "false" and adds exactly one numbered FFmpegInfo
            // line to the log.
            FFmpeg = new FFmpegInfo("/no/such/ffmpeg");
            int Before = SaveSetting.ERROR_N0;
            FFmpeg.RunProcess("-bsfs");
            Assert.Equal("false", FFmpeg.FFchk());
            Assert.Equal(Before + 1, SaveSetting.ERROR_N0);
            // The leading newline lets the match also hit an entry on the log's very first line.
            Assert.Contains("\n" + (Before + 1) + ") FFmpegInfo : SOURCE -", "\n" + SaveSetting.ERROR_LOG);
        }

        [Fact]
        public void OlderBannerGivesVersionDateAndLevelChange()
        {
            FFmpegInfo FFmpeg = new FFmpegInfo("ffmpeg");
            // Sets the captured text directly, so no ffmpeg runs; the version and date keep their
            // leading space, and the date drops the build time.
            FFmpeg.FFmpegInfoFilter = "ffmpeg version N-1 Copyright (c) 2000-2015\n  built on Mar 30 2015 22:53:33 with gcc\nBitstream filters:\nh264_changesps\n";
            Assert.Equal("true", FFmpeg.FFchk());
            Assert.Equal(" N-1", FFmpeg.FFmpegGetVersion());
            Assert.Equal(" Mar 30 2015", FFmpeg.FFmpegGetDate());
            Assert.Equal("H264 Level Change Available", FFmpeg.H264Check());
        }

        [Fact]
        public void VideoIsLoadedWithItsCodecsAndDuration()
        {
            // Size is in megabytes, as the example computes it; Filename holds only the name,
            // without the folder.
            VFile Item = new VFile(Video, 2);
            Assert.Equal("vcc-av.mp4", Item.Filename);
            Assert.Equal("H264", Item.Vcodec);
            Assert.Equal("AAC", Item.Acodec);
            Assert.Equal(TimeSpan.FromSeconds(3), Item.Info.Duration);

            VFile Silent = new VFile(Clip("vcc-v.mp4", "-f lavfi -i testsrc=duration=2:size=160x120:rate=10"), 1);
            Assert.Equal("H264", Silent.Vcodec);
            // With no audio stream, Acodec is empty rather than null.
            Assert.Equal("", Silent.Acodec);
        }

        [Fact]
        public void UnreadableFilesLeaveInfoNullAndLogANumberedLine()
        {
            string Text = Path.Combine(Path.GetTempPath(), "vcc-not-media.mp4");
            File.WriteAllText(Text, "not a video");
            // A non-media file and a missing path each leave Info null and log one numbered VFile
            // line.
            foreach (string Input in new[] { Text, "/no/such/video.mp4" })
            {
                int Before = SaveSetting.ERROR_N0;
                VFile Item = new VFile(Input, 0);
                Assert.Null(Item.Info);
                Assert.Equal(Before + 1, SaveSetting.ERROR_N0);
                Assert.Contains("\n" + (Before + 1) + ") VFile : SOURCE-", "\n" + SaveSetting.ERROR_LOG);
            }
        }

        [Fact]
        public void TrimOptionsAreLeftOutOnlyForTheWholeFile()
        {
            VFile Item = new VFile(Video, 2);
            // The trim is left out when End_Du is zero, equals the file's duration, or equals
            // Transcode.ALLMaxTime.
            Assert.Equal("", Item.Duration_Settings);
            Item.End_Du = Item.Info.Duration;
            Assert.Equal("", Item.Duration_Settings);
            // This is a static that other tests also see.
            Transcode.ALLMaxTime = TimeSpan.FromSeconds(5);
            Item.End_Du = Transcode.ALLMaxTime;
            Assert.Equal("", Item.Duration_Settings);
            Item.End_Du = TimeSpan.FromSeconds(2);
            // Otherwise -t is End_Du minus Start_Du: 2-0 gives 2 s, and 2-1 gives 1 s.
            Assert.Equal(" -ss 00:00:00 -t 00:00:02 ", Item.Duration_Settings);
            Item.Start_Du = TimeSpan.FromSeconds(1);
            Assert.Equal(" -ss 00:00:01 -t 00:00:01 ", Item.Duration_Settings);
            Item.End_Du = TimeSpan.Zero;
            // A zero End_Du with a 1 s start runs to the end of the 3 s clip, so -t is 2 s.
            Assert.Equal(" -ss 00:00:01 -t 00:00:02 ", Item.Duration_Settings);
        }

        [Fact]
        public void AudioAndSizeOptions()
        {
            VFile Item = new VFile(Video, 2);
            Assert.Equal("", Item.Audio_Settings);
            Item.Audio_Dis = true;
            Assert.Equal(" -an ", Item.Audio_Settings);
            Assert.Equal(" -fs 2936015", Item.FfEx);
            Item.Size = 3;
            Item.SizelimitPer = 50;
            // With Size 3 and SizelimitPer 50, the limit is 1572865, which is half of 3*1048576
            // plus one.
            Assert.Equal(" -fs 1572865", Item.FfEx);
        }
    }
}
