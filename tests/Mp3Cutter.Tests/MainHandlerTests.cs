/*
 * Checks MainHandler's static helpers: time text to seconds and back, the MP3 extension test for
 * one path or a list, and marking a file as the program's own through its tag.
 */
using System;
using System.Collections.Generic;
using Mp3Cutter.Handlers;
using Xunit;

namespace Mp3Cutter.Tests
{
    public class MainHandlerTests
    {
        [Fact]
        public void DurationToSecondsReadsHoursMinutesSecondsAndGivesZeroForNoTime()
        {
            // "00:03:25" is 3*60+25 = 205 s and "01:02:05" is 3600+120+5 = 3725 s; null, blank and
            // a text without colons all give 0.
            Assert.Equal(205f, MainHandler.DurationToSeconds("00:03:25"));
            Assert.Equal(3725f, MainHandler.DurationToSeconds("01:02:05"));
            Assert.Equal(0f, MainHandler.DurationToSeconds(null));
            Assert.Equal(0f, MainHandler.DurationToSeconds("  "));
            Assert.Equal(0f, MainHandler.DurationToSeconds("205"));
        }

        [Fact]
        public void FormatDurationPadsEachPart()
        {
            Assert.Equal("01:02:03", MainHandler.FormatDuration(new TimeSpan(1, 2, 3)));
            Assert.Equal("05", MainHandler.FormatTimeValue(5));
            Assert.Equal("42", MainHandler.FormatTimeValue(42));
        }

        [Fact]
        public void IsMp3PathComparesTheExtensionInLowerCase()
        {
            Assert.True(MainHandler.IsMp3Path(@"C:\music\Song.MP3"));
            Assert.False(MainHandler.IsMp3Path("song.wav"));
            Assert.False(MainHandler.IsMp3Path("song"));
            // With a null path the list is judged instead, and it is true only when every entry
            // ends in .mp3, in any letter case.
            Assert.True(MainHandler.IsMp3Path(null, new List<string> { "a.mp3", "b.MP3" }));
            Assert.False(MainHandler.IsMp3Path(null, new List<string> { "a.wav", "b.mp3" }));
            Assert.False(MainHandler.IsMp3Path(null, new List<string> { "a.mp3", "b.wav" }));
            Assert.False(MainHandler.IsMp3Path(null, new List<string> { "a.mp3", "b" }));
        }

        [Fact]
        public void SignedFileIsRelatedAndAnotherAlbumIsNot()
        {
            var signed = Mp3Files.WriteSilent();
            MainHandler.SignMp3File(signed);
            Assert.True(MainHandler.IsRelatedMp3File(signed));

            var other = Mp3Files.WriteSilent();
            // The using block closes the file after saving the other album, before
            // IsRelatedMp3File opens it.
            using (var tag = TagLib.File.Create(other))
            {
                tag.Tag.Album = "Some album";
                tag.Save();
            }
            Assert.False(MainHandler.IsRelatedMp3File(other));
        }
    }
}
