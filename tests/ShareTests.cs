/*
 * Checks the two share buttons. Share shows a ShareFrame, refuses a second click while the frame
 * is up, then sends the message with a PNG screenshot and closes. ShareImage sends the same
 * message with the image bundled under Resources, matched by its byte size.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ShareTests
    {
        [Fact]
        public void ShareSendsAScreenshotWithTheMessageAndShareImageTheBundledImage()
        {
            using var game = new Game();
            game.Run("click Share");
            Assert.NotNull(Game.Active("ShareFrame"));
            // A second click while the frame is showing must be refused, so one share cannot be
            // started twice.
            Assert.Contains("button Share is not interactable", game.Run("click Share").Output);

            game.Run("wait 0.1");
            Assert.Contains("[share] text: I'm switching colours to dodge everything. Can you beat my run? | Android -> https://play.google.com/", game.Output);
            Assert.Matches(@"\[share\] file: .*\.png, \d+ bytes", game.Output);
            Assert.Null(Game.Active("ShareFrame"));
            Assert.Contains("Share  [button]", game.Show());

            // mark records the current Output length so OutputSince checks only what the
            // ShareImage click logs, not the earlier share.
            int mark = game.Output.Length;
            game.Run("click ShareImage", "wait 0.1");
            Assert.Contains("[share] text: I'm switching colours", game.OutputSince(mark));
            string bundled = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Modular", "Share", "ImageShare.bytes");
            // The logged byte count must equal the bundled file's length on disk, which ties the
            // shared file to ImageShare.bytes rather than to a new screenshot.
            Assert.Contains(", " + new FileInfo(bundled).Length + " bytes", game.OutputSince(mark));
        }
    }
}
