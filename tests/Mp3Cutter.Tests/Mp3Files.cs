using System.IO;

namespace Mp3Cutter.Tests
{
    /// <summary>
    /// Writes small MP3 files for the tests: silent MPEG-1 Layer III frames (128 kbit/s, 44.1 kHz).
    /// </summary>
    internal static class Mp3Files
    {
        public static string WriteSilent(int frames = 40)
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mp3");
            using (var file = File.Create(path))
            {
                for (int i = 0; i < frames; i++)
                {
                    var frame = new byte[417];
                    frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x00;
                    file.Write(frame, 0, frame.Length);
                }
            }
            return path;
        }
    }
}
