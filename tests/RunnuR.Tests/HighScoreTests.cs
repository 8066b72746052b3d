/*
 * Tests the high-score table and the screens around it: the three-initial name entry after a run,
 * insertion into the ten-row table kept best first, the board shown after entry or when a run
 * misses the table, and the menu's scoreboard with its local and online parts. Each test starts
 * from GameTest's fresh loop and empty draw set, drives it with taps and idle ticks, and reads the
 * outcome from drawn labels, Table.Instance and vars.score. The last test loads a server assembly
 * on a background thread and posts two entries to it before reopening the board.
 */
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using XNACS1Lib;
using Xunit;
using ScoreEntry = RunnuR.HighScore.HighScore.ScoreEntry;
using Table = RunnuR.HighScore.HighScore;

namespace RunnuR.Tests
{
    public class HighScoreTests : GameTest
    {
        /// <summary>
        /// Adds ten entries T0 to T9 scoring lowest to lowest + 9; Fill(10) gives scores 10 to 19,
        /// so the lowest table score is the argument.
        /// </summary>
        private static void Fill(int lowest)
        {
            for (int i = 0; i < 10; i++)
            {
                Table.Instance.AddScore(new ScoreEntry("T" + i, lowest + i));
            }
        }

        /// <summary>
        /// The initial boxes are found as labelled 2-by-2 rectangles, ordered left to right by
        /// CenterX so index 0 is the first initial.
        /// </summary>
        private static string[] Initials()
        {
            return Drawn<XNACS1Rectangle>().Where(r => r.Width == 2 && r.Height == 2 && r.Label != null)
                .OrderBy(r => r.CenterX).Select(r => r.Label).ToArray();
        }

        [Fact]
        public void NameEntryPicksThreeInitialsAndAAcceptsThemAfterTheLockout()
        {
            RunAndQuit();
            int score = vars.score;
            Assert.NotNull(Labelled("Final Score: " + score));
            Assert.Equal(new[] { "A", "A", "A" }, Initials());
            // This A falls inside the lockout, so nothing is saved yet.
            Tap(Keys.A);
            Assert.Empty(Table.Instance.ScoreList);

            // Down from 'A' passes ' ' and wraps to '~'; Up wraps back.
            for (int i = 0; i < 34; i++)
            {
                Tap(Keys.Down);
            }
            Assert.Equal("~", Initials()[0]);
            // Up from '~' wraps to ' ', which stays the first initial.
            Tap(Keys.Up);
            Tap(Keys.Right);
            Tap(Keys.Up);
            // Two Lefts from the second slot pass the first and wrap to the third, where Down
            // turns 'A' into '@'.
            Tap(Keys.Left);
            Tap(Keys.Left);
            Tap(Keys.Down);
            Assert.Equal(new[] { " ", "B", "@" }, Initials());
            Tap(Keys.A);
            // The saved entry keeps the run's score and the initials in slot order, the space
            // included.
            Assert.Equal(new ScoreEntry(" B@", score), Table.Instance.ScoreList.Single());
        }

        [Fact]
        public void AnAcceptedEntryStandsInTheTopTenBestFirstAfterARestart()
        {
            // A full table scoring 0 to 9, so the run's entry must push out the 0 and land first.
            Fill(0);
            RunAndQuit();
            // Lets the name-entry lockout run out before A accepts.
            Idle(30);
            Tap(Keys.A);
            ScoreEntry run = new ScoreEntry("AAA", vars.score);
            // The table is read after a second loop is built, so the entry must outlast the
            // restart.
            NewGame();
            Assert.Equal(10, Table.Instance.ScoreList.Count);
            Assert.Equal(run, Table.Instance.ScoreList[0]);
            Assert.Equal(Table.Instance.ScoreList.OrderByDescending(e => e.Score), Table.Instance.ScoreList);
            Assert.DoesNotContain(Table.Instance.ScoreList, e => e.Score == 0);
        }

        [Fact]
        public void AScoreEqualToTheLowestMakesAFullTableAndALowerOneDoesNot()
        {
            // Scores 10 to 19: a 9 is refused with null, while a 10 ties the minimum, takes the
            // last slot and drops the old 10 so the count stays ten.
            Fill(10);
            Assert.Null(Table.Instance.AddScore(new ScoreEntry("LOW", 9)));
            Assert.Equal(10, Table.Instance.MinScore);
            Assert.NotNull(Table.Instance.AddScore(new ScoreEntry("TIE", 10)));
            Assert.Equal(new ScoreEntry("TIE", 10), Table.Instance.ScoreList[9]);
            Assert.Equal(10, Table.Instance.ScoreList.Count);
        }

        [Fact]
        public void TheBoardAfterNameEntryPulsesTheNewRowAndBGoesBackToTheMenu()
        {
            Table.Instance.AddScore(new ScoreEntry("TOP", 100000));
            RunAndQuit();
            Idle(30);
            Tap(Keys.A);
            XNACS1Rectangle row = Labelled(new ScoreEntry("AAA", vars.score).ToString());
            // A higher CenterY means the TOP row is drawn above the new one.
            Assert.True(Labelled("TOP").CenterY > row.CenterY);
            Assert.Null(Labelled("Your Score"));
            Color first = row.LabelColor;
            Idle(30);
            Color later = row.LabelColor;
            // The new row stays yellow (red equal to green, no blue) while its red falls over 30
            // ticks, which is the pulse being checked.
            Assert.True(first.R == first.G && first.B == 0 && later.R == later.G && later.B == 0 && later.R < first.R);
            Tap(Keys.B);
            Assert.Equal(GameLoop.state.MENU, game.current);
        }

        [Fact]
        public void ARunOffTheTableShowsItsScoreUnderTheTableAndAStartsANewRun()
        {
            // Every table score is far above any run, so the run skips name entry and its score
            // shows under the board.
            Fill(100000);
            RunAndQuit();
            Assert.Null(Labelled("Final Score"));
            Assert.Equal(10, Drawn<XNACS1Rectangle>().Count(r => r.Label != null && r.Label.StartsWith("T")));
            Assert.NotNull(Labelled("Your Score: " + vars.score));
            Idle(30);
            Tap(Keys.A);
            Assert.Equal(GameLoop.state.PLAYING, game.current);
            Assert.NotEmpty(Drawn<Tile>());
            Assert.Null(Labelled("Your Score"));
        }

        /// <summary>
        /// Polls up to 1000 ticks 10 ms apart, about ten seconds; if the label never appears,
        /// Labelled returns null and reading its Label throws, failing the test.
        /// </summary>
        private string WaitFor(string label)
        {
            for (int i = 0; i < 1000 && Labelled(label) == null; i++)
            {
                Tick();
                Thread.Sleep(10);
            }
            return Labelled(label).Label;
        }

        private void OpenScoreboard()
        {
            // Idle lets the menu's d-pad delay run out so the Down moves from Start to Scoreboard.
            Idle();
            Tap(Keys.Down);
            Tap(Keys.A);
            Assert.Equal(GameLoop.state.HIGHSCORE, game.current);
        }

        [Fact]
        public void TheScoreboardShowsTheLocalTableAndTheOnlineBoardOrTheProblem()
        {
            Table.Instance.AddScore(new ScoreEntry("LOC", 42));
            OpenScoreboard();
            Assert.Equal("LOCAL SCOREBOARD\nLOC   42\n", WaitFor("LOCAL SCOREBOARD"));
            // With no server started yet, the online part ends by reporting the problem.
            WaitFor("Problem retrieving scores");
            Tap(Keys.Escape);
            Assert.Equal(GameLoop.state.MENU, game.current);

            // The stand-in, at the address that this project's config names.
            string address = ConfigurationManager.AppSettings["ScoreServiceAddress"];
            // Runs the ScoreServer entry point with the configured address as its only argument,
            // on a background thread so it cannot keep the test process alive.
            new Thread(() => Assembly.Load("ScoreServer").EntryPoint.Invoke(null, new object[] { new[] { address } })) { IsBackground = true }.Start();
            using (WebClient client = new WebClient())
            {
                foreach (string entry in new[] { "{\"Initials\":\"SML\",\"Score\":5}", "{\"Initials\":\"BIG\",\"Score\":300}" })
                {
                    // Retries every 100 ms while the server starts; once attempt reaches 50 the
                    // filter no longer matches and the WebException fails the test.
                    for (int attempt = 0; ; attempt++)
                    {
                        try
                        {
                            client.UploadString(address, "POST", entry);
                            break;
                        }
                        catch (WebException) when (attempt < 50)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            OpenScoreboard();
            // The online board lists BIG 300 before SML 5, best first.
            Assert.Equal("ONLINE SCOREBOARD\nBIG   300\nSML   5\n", WaitFor("ONLINE SCOREBOARD"));
            Tap(Keys.B);
            Assert.Equal(GameLoop.state.MENU, game.current);
        }
    }
}
