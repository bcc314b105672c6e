/*
 * Holds the state of one video file in a conversion job: the input path, media details read
 * through VideoFile, the output name and folder, sizes, status and log text. It also builds
 * command-line fragments (-fs, -ss/-t and -an) from those settings. The constructor derives the
 * folder and base name from the input path. Exceptions are appended to SaveSetting.ERROR_LOG
 * through ExceptionMSG_ex. Vcodec and Acodec re-read info on every get, so a value assigned
 * through their setters is replaced on the next read.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Video_Container_Changer
{
    class VFile
    {
        private string inputFile;
        private VideoFile info;
        private string ifilename;
        private string ofilename;
        private string path;
        private string opath;
        private double size;
        private double osize;
        private string output;
        private string vcodec = "";
        private string acodec = "";
        private string status;
        private string log;
        private string ffEx;
        private string command;
        private double sizelimitPer = 1.4680078e+6 ;
        private bool succ;
        private bool selected;
        private bool session_select;
        private string currTime = "00:00:00";
        private TimeSpan start_Du = new TimeSpan(0);
        private TimeSpan end_Du;
        private bool audio_Dis;

        public VFile(string input, double sizeInMiB)
        {
            try
            {
                // inputFile and size are assigned before VideoFile is built, so if that call
                // throws, they stay set while info, path and the names stay unset.
                inputFile = input;
                size = sizeInMiB;
                info = new VideoFile(inputFile);
                // The folder keeps its trailing backslash, e.g. "C:\v\a.mkv" gives "C:\v\". With
                // no backslash, LastIndexOf returns -1, +1 makes 0, and the folder is empty.
                // Output folder and input folder start equal.
                opath = path = inputFile.Substring(0, inputFile.LastIndexOf('\\') + 1);
                // The output name starts as the input name without extension, e.g. "a" for
                // "C:\v\a.mkv".
                ofilename = ifilename = System.IO.Path.GetFileNameWithoutExtension(inputFile);
            }
            catch (Exception e)
            {
                SaveSetting.ERROR_LOG += ExceptionMSG_ex(e);
            }
        }

        public VideoFile Info { get { return info; } }
        public string InputFile { get { return inputFile; } set { inputFile = value; } }
        public string Filename { get { return System.IO.Path.GetFileName(inputFile); } }
        public string IFilename { get { return ifilename; } }
        public string Ofilename { get { return ofilename; } set { ofilename = value; } }
        /// <summary>
        /// GetExtension includes the dot, e.g. ".mkv", and gives an empty string when the name has
        /// none.
        /// </summary>
        public string Extention { get { try { if (System.IO.Path.GetExtension(inputFile) != null)return System.IO.Path.GetExtension(inputFile); else return ""; } catch (Exception e) { SaveSetting.ERROR_LOG += ExceptionMSG_ex(e); return ""; } } }
        public string Path { get { return path; } }
        public string Opath { get { return opath; } set { opath = value; } }
        public double Osize { get { return osize; } set { osize = value; } }
        public double Size { get { return size; } set { size = value; } }
        public string Output { get { return output; } set { output = value; } }
        public string Vcodec
        {
            get { vcodec = info.VideoFormat.ToUpper(); return vcodec; }
            set { vcodec = value; }
        }
        public string Acodec
        {
            // Keeps only the text before the first space, e.g. "aac (LC)" becomes "AAC". IndexOf
            // must be above 0, so a string starting with a space is kept whole.
            get { if (info.AudioFormat.IndexOf(' ') > 0) acodec = info.AudioFormat.Substring(0, info.AudioFormat.IndexOf(' ')).ToUpper(); else acodec = info.AudioFormat.ToUpper(); return acodec; }
            set { acodec = value; }
        }
        public string Status { get { return status; } set { status = value; } }
        public string Log { get { return log; } set { log = value; } }
        public string FfEx { get { ffEx = " -fs " + SizeLimit; return ffEx; } }
        /// <summary>
        /// The setter scales its input by 10485.77, so reading back does not return the assigned
        /// value.
        /// </summary>
        public double SizelimitPer { get { return sizelimitPer; } set { sizelimitPer = value * 10485.77; } }
        /// <summary>
        /// The cast truncates the fractional part of the product.
        /// </summary>
        public Int64 SizeLimit { get { return (Int64)(Size * sizelimitPer); } }
        public string Command { get { return command; } set { command = value; } }
        public bool Succ { get { return succ; } set { succ = value; } }
        public string CurrTime { get { return currTime; } set { currTime = value; } }

        public bool Selected { get { return selected; } set { selected = value; } }

        private string ExceptionMSG_ex(Exception ex)
        {
            // The counter is raised before formatting, so even the fallback message uses a fresh
            // number.
            SaveSetting.ERROR_N0++;
            string str;
            try
            {
                // Newlines in the stack trace become spaces, so each error stays a single log line
                // ending in "\n".
                str = (SaveSetting.ERROR_N0 + ") VFile : SOURCE-" + ex.Source + " STACK -" + ex.StackTrace).Replace('\n', ' ') + "\n";
            }
            catch
            {
                str = SaveSetting.ERROR_N0 + ") \n";
            }
            return str;
        }

        #region 混剪
        public bool Session_select { get { return session_select; } set { session_select = value; } }
        public TimeSpan Start_Du { get { return start_Du; } set { start_Du = value; } }
        public TimeSpan End_Du { get { return end_Du; } set { end_Du = value; } }

        public bool Audio_Dis { get { return audio_Dis; } set { audio_Dis = value; } }
        /// <summary>
        /// 开始结束时间文本 
        /// </summary>
        public string Duration_Settings
        {
            get
            {
                // No trim flags are emitted only when start is zero and end is zero, equals the
                // file's duration, or equals Transcode.ALLMaxTime. A nonzero start always emits
                // both -ss and -t.
                if (start_Du.TotalSeconds == 0)
                {
                    if (end_Du.TotalSeconds == 0 || end_Du == Info.Duration || end_Du == Transcode.ALLMaxTime)
                        return "";
                }
                // -t takes a length, not an end point. For example, start 00:00:10 and end
                // 00:01:10 give "-t 00:01:00"; an unset end stands for the file's duration.
                return " -ss " + start_Du + " -t " + ((end_Du.TotalSeconds == 0 ? Info.Duration : end_Du) - start_Du) + " ";
            }
        }

        public string Audio_Settings
        {
            get
            {
                // The spaces around the flag let it be concatenated with the other fragments.
                if (audio_Dis)
                    return " -an ";
                else
                    return "";
            }
        }
        #endregion
    }
}
