using System.Collections.Generic;

namespace com.renveto.on
{
    public class MusicInfo
    {
        // The app's music, served by its ID.
        public static List<MusicInfo> MusicInfoList { get; } = new List<MusicInfo>();

        public string ID { get; set; }

        // The music file's path.
        public string Data { get; set; }
    }
}
