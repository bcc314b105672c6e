namespace Video_Container_Changer
{
    /// <summary>
    /// The error log that FFmpegInfo and VFile append each caught exception to, one numbered line each.
    /// </summary>
    class SaveSetting
    {
        public static string ERROR_LOG = "";
        public static int ERROR_N0;
    }
}
