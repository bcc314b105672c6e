using System;

namespace Video_Container_Changer
{
    class Transcode
    {
        /// <summary>
        /// The longest duration across the files being joined; zero until the caller sets it.
        /// </summary>
        public static TimeSpan ALLMaxTime;
    }
}
