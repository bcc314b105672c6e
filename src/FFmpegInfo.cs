/*
 * Runs the FFmpeg executable at a given path with caller-supplied arguments, keeps its combined
 * error and standard output as text, and answers questions about that text. RunProcess must come
 * first, since every query reads FFmpegInfoFilter, which stays null until then. Queries search for
 * fixed markers such as "ffmpeg version", "h264_changesps" and "built on". FFchk and H264Check
 * turn the boolean checks into display strings. Failures are appended, numbered, to the shared
 * SaveSetting.ERROR_LOG instead of being thrown.
 */
using System;
using System.Diagnostics;




namespace Video_Container_Changer
{
    class FFmpegInfo
    {
        public string FFmpegPath;
        /// <summary>
        /// Holds the text from the last RunProcess: null before the first call, and empty when the
        /// launch threw.
        /// </summary>
        public string FFmpegInfoFilter;
        public void RunProcess(String Parameters)//실행
        {

            ProcessStartInfo Info = new ProcessStartInfo(FFmpegPath, Parameters);//.exe , 정보
            Info.UseShellExecute = false;
            Info.CreateNoWindow = true;
            Info.RedirectStandardOutput = true;
            Info.RedirectStandardError = true;
            string FFmpegInfo = null;
            try
            {
                Process oProcess = Process.Start(Info);
                // Stdout is read alongside stderr, so neither pipe fills and blocks the tool; the
                // banner and build info arrive on stderr, which comes first in the result.
                System.Threading.Tasks.Task<string> Output = oProcess.StandardOutput.ReadToEndAsync();
                FFmpegInfo = oProcess.StandardError.ReadToEnd() + Output.Result;

                // Both streams have already been read to their end, so nothing is left pending
                // when the process is closed.
                oProcess.Close();
            }
            catch (Exception ex)
            {
                SaveSetting.ERROR_LOG += ExceptionMSG_ex(ex);
                FFmpegInfo = string.Empty;
            }
            FFmpegInfoFilter = FFmpegInfo;
        }

        public bool H264LevelChange()//H264LevelChange
        {
            // The search is case-sensitive and needs RunProcess to have set the field first.
            return FFmpegInfoFilter.Contains("h264_changesps");
        }
        public bool FFmpegValidly()
        {
            // An empty field, left by a failed launch, counts as invalid before any search is
            // tried.
            if (FFmpegInfoFilter == null || FFmpegInfoFilter == "")
            {
                return false;
            }
            // Lowercasing lets a capitalised "FFmpeg version" match as well.
            return FFmpegInfoFilter.ToLower().Contains("ffmpeg version");
        }
        public string FFmpegGetDate()//ffmpeg 날짜
        {
            try
            {
                // Skips the 8 characters of "built on" and takes the next 12; a banner without the
                // marker (current builds print none) has no date.
                if (!FFmpegInfoFilter.Contains("built on")) return "";
                // If fewer than 12 characters follow the marker, Substring throws, and the catch
                // below returns "".
                string Date = FFmpegInfoFilter.Substring(FFmpegInfoFilter.IndexOf("built on") + 8, 12);
                Console.WriteLine(Date);
                return Date;
            }
            catch (Exception ex)
            {
                SaveSetting.ERROR_LOG += ExceptionMSG_ex(ex);
                return "";
            }
        }

        public string FFmpegGetVersion()
        {
            try
            {
                return FFmpegInfoFilter.Substring(FFmpegInfoFilter.IndexOf("ffmpeg version") + 14, FFmpegInfoFilter.IndexOf("Copyright") - 15);
            }
            catch (Exception ex)
            {
                SaveSetting.ERROR_LOG += ExceptionMSG_ex(ex);
                return "";
            }
        }

        public FFmpegInfo(string ff)
        {
            FFmpegPath = ff;
        }

        public string H264Check()
        {

            if (H264LevelChange())
            {
                return "H264 Level Change Available";
            }
            else
            {
                return "H264 Level Change Not-Available";
            }
        }

        public string FFchk()
        {
            if (FFmpegValidly())
            {
                return "true";
            }
            else
            {
                return "false";
            }
        }

        string ExceptionMSG_ex(Exception ex)
        {
            // The shared counter is raised before the message is built, so the fallback entry is
            // numbered too.
            SaveSetting.ERROR_N0++;
            string MSG;
            try
            {
                MSG = SaveSetting.ERROR_N0 + ") FFmpegInfo : SOURCE -" + ex.Source + " STACK -" + ex.StackTrace;
                // Stack-trace newlines become spaces, so each log entry takes exactly one line.
                MSG = MSG.Replace('\n', ' ') + "\n";
            }
            catch
            {
                MSG = SaveSetting.ERROR_N0 + ") FFmpegInfo :\n";
            }
            return MSG;
        }
    }
}
