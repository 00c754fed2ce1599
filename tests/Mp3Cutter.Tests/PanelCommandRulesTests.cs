/*
 * Checks each panel command's CanExecute by setting the static state in C and the engine's
 * selection directly, then reading the commands. The constructor resets that state before every
 * test, because xUnit makes a new instance per test while C and NAudioEngine.Instance are shared;
 * test parallelism is off for the same reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Mp3Cutter.Utils;
using Mp3Cutter.ViewModel;
using NAudio.Wave;
using Xunit;

namespace Mp3Cutter.Tests
{
    /// <summary>
    /// When the panel's edits may run: the commands' CanExecute over the shared state in Utils.C and
    /// the engine's selection and playhead (no file is open, so the playhead stands at 0 s).
    /// </summary>
    public class PanelCommandRulesTests
    {
        private readonly Mp3PanelViewModel _model = new Mp3PanelViewModel();

        /// <summary>
        /// Every test starts with no file, no work, no undo history, no copied range and an empty
        /// selection.
        /// </summary>
        public PanelCommandRulesTests()
        {
            C.IsWorking = false;
            C.AddedMusic.Clear();
            C.CreatedFilePaths.Clear();
            C.ListIndex = 0;
            C.UndoButtonEnabled = false;
            C.AllFrames = new List<Mp3Frame>();
            C.FramesSelected = new List<Mp3Frame>();
            C.Begin = null;
            C.End = null;
            C.MoveButtonIsActive = false;
            Select(0, 0);
        }

        private static void Select(int beginSeconds, int endSeconds)
        {
            NAudioEngine.Instance.SelectionBegin = TimeSpan.FromSeconds(beginSeconds);
            NAudioEngine.Instance.SelectionEnd = TimeSpan.FromSeconds(endSeconds);
        }

        /// <summary>
        /// Results come back in the order the commands are passed, so the expected arrays below
        /// line up with the argument lists.
        /// </summary>
        private static bool[] Allowed(params ICommand[] commands)
        {
            return commands.Select(c => c.CanExecute(null)).ToArray();
        }

        [Fact]
        public void TrimCutoutAndFadesNeedABeginBeforeTheEndAndNoWork()
        {
            var edits = new[] { _model.TrimMp3Command, _model.CutoutMp3Command, _model.FadeInCommand, _model.FadeOutCommand };

            Select(1, 5);
            Assert.All(Allowed(edits), Assert.True);
            // A zero-length selection (5..5) or a reversed one (5..1) refuses every edit, and so
            // does running work, even with a valid 1..5 selection.
            Select(5, 5);
            Assert.All(Allowed(edits), Assert.False);
            Select(5, 1);
            Assert.All(Allowed(edits), Assert.False);
            Select(1, 5);
            C.IsWorking = true;
            Assert.All(Allowed(edits), Assert.False);
        }

        [Fact]
        public void CopyNeedsARangeAndNoWorkAndIsNeverAllowedInTheTestVersion()
        {
            Select(1, 5);
            Assert.True(_model.CopyCommand.CanExecute(null));
            Select(5, 1);
            Assert.False(_model.CopyCommand.CanExecute(null));
            Select(1, 5);
            C.IsWorking = true;
            Assert.False(_model.CopyCommand.CanExecute(null));
            C.IsWorking = false;
            // The test-version flag alone refuses copying, even with a valid range and no work.
            _model.IsTestVersion = true;
            Assert.False(_model.CopyCommand.CanExecute(null));
        }

        [Fact]
        public void MoveAndDuplicateNeedACopyAndThePlayheadOutsideTheCopiedRange()
        {
            // In the reset state, with no frames and no copied range, both commands are refused.
            Assert.Equal(new[] { false, false }, Allowed(_model.MoveAreaCommand, _model.DuplicateAreaCommand));

            Mp3Frame frame;
            // A one-frame silent file gives a real Mp3Frame to fill the frame lists.
            using (var file = File.OpenRead(Mp3Files.WriteSilent(1)))
                frame = Mp3Frame.LoadFromStream(file);
            C.AllFrames = new List<Mp3Frame> { frame };
            C.FramesSelected = new List<Mp3Frame> { frame };
            C.Begin = TimeSpan.FromSeconds(1);
            C.End = TimeSpan.FromSeconds(5);
            C.MoveButtonIsActive = true;
            // The playhead at 0 s lies outside the copied 1..5 s range, so both commands are
            // allowed.
            Assert.Equal(new[] { true, true }, Allowed(_model.MoveAreaCommand, _model.DuplicateAreaCommand));

            // Clearing MoveButtonIsActive refuses only Move.
            C.MoveButtonIsActive = false;
            Assert.Equal(new[] { false, true }, Allowed(_model.MoveAreaCommand, _model.DuplicateAreaCommand));

            C.MoveButtonIsActive = true;
            // With Begin at 0 s, the range 0..5 s holds the playhead (its begin counts as inside),
            // so both commands are refused.
            C.Begin = TimeSpan.Zero;
            Assert.Equal(new[] { false, false }, Allowed(_model.MoveAreaCommand, _model.DuplicateAreaCommand));

            C.Begin = TimeSpan.FromSeconds(1);
            _model.IsTestVersion = true;
            Assert.Equal(new[] { false, false }, Allowed(_model.MoveAreaCommand, _model.DuplicateAreaCommand));
        }

        [Fact]
        public void AddOnlyWhileNothingIsLoadedRemoveAndPlayPauseOnlyWhileSomethingIs()
        {
            // Add is allowed only while AddedMusic is empty, and Remove and PlayPause only while
            // it holds an entry; running work refuses all three.
            Assert.Equal(new[] { true, false, false }, Allowed(_model.AddMp3Command, _model.RemoveMp3Command, _model.PlayPauseCommand));

            C.AddedMusic.Add("song.mp3");
            Assert.Equal(new[] { false, true, true }, Allowed(_model.AddMp3Command, _model.RemoveMp3Command, _model.PlayPauseCommand));

            C.IsWorking = true;
            Assert.Equal(new[] { false, false, false }, Allowed(_model.AddMp3Command, _model.RemoveMp3Command, _model.PlayPauseCommand));
        }

        [Fact]
        public void UndoNeedsACreatedFileAnIndexAndTheUndoFlag()
        {
            C.UndoButtonEnabled = true;
            C.ListIndex = 1;
            // The undo flag and index 1 are not enough while CreatedFilePaths is empty; once it
            // holds two paths, the same index is allowed.
            Assert.False(_model.UndoStepCommand.CanExecute(null));

            C.CreatedFilePaths.Add("song.mp3");
            C.CreatedFilePaths.Add("song.1.trim.mp3");
            Assert.True(_model.UndoStepCommand.CanExecute(null));

            // A negative index or a cleared flag refuses undo again.
            C.ListIndex = -1;
            Assert.False(_model.UndoStepCommand.CanExecute(null));

            C.ListIndex = 1;
            C.UndoButtonEnabled = false;
            Assert.False(_model.UndoStepCommand.CanExecute(null));
        }
    }
}
