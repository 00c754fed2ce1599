// Stands in for HundredMilesSoftware.UltraID3Lib's UltraID3 (an ID3 tag library): hands on to TagLibSharp.
namespace HundredMilesSoftware.UltraID3Lib
{
    public class UltraID3
    {
        private TagLib.File file;

        public string Album
        {
            get { return file.Tag.Album; }
            set { file.Tag.Album = value; }
        }

        public void Read(string path)
        {
            file = TagLib.File.Create(path);
        }

        public void Write()
        {
            file.Save();
        }
    }
}
