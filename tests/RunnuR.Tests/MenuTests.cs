/*
 * Tests the main menu, where the selected item is drawn at CenterX 15 and the rest at 10. Up and
 * Down move the selection with wrap-around, B returns it to Start and A opens the chosen screen;
 * the credits screen clears the draw set and gives way to a rebuilt menu after five seconds or an
 * A.
 */
using System.Windows.Forms;
using XNACS1Lib;
using Xunit;

namespace RunnuR.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Throws unless exactly one drawn rectangle has this texture.
        /// </summary>
        private static XNACS1Rectangle Drawn(string texture)
        {
            return System.Linq.Enumerable.Single(Drawn<XNACS1Rectangle>(), r => r.Texture == texture);
        }

        [Fact]
        public void StartOpensOnTheMenuWithStartSelected()
        {
            Assert.Equal(GameLoop.state.MENU, game.current);
            Assert.Equal(15, Drawn("Start").CenterX);
            Assert.Equal(10, Drawn("Scoreboard").CenterX);
            Assert.Equal(10, Drawn("Credits").CenterX);
            Assert.Equal(10, Drawn("Exit").CenterX);
        }

        [Theory]
        [InlineData(0, GameLoop.state.PLAYING)]
        [InlineData(1, GameLoop.state.HIGHSCORE)]
        [InlineData(2, GameLoop.state.CREDIT_SPLASH)]
        [InlineData(3, GameLoop.state.DEINITIALIZING)]
        public void SelectionWrapsAndAOpensTheChosenScreen(int downs, GameLoop.state chosen)
        {
            // Up from Start wraps to Exit.
            Tap(Keys.Up);
            Idle();
            Assert.Equal(15, Drawn("Exit").CenterX);
            Assert.Equal(10, Drawn("Start").CenterX);
            // B puts the selection back on Start.
            Tap(Keys.B);
            Assert.Equal(15, Drawn("Start").CenterX);
            for (int i = 0; i < downs; i++)
            {
                Tap(Keys.Down);
                // Idling after each Down keeps the d-pad delay from swallowing the next one.
                Idle();
            }
            // A single tick, so the state is checked on the tick A is pressed.
            Tick(Keys.A);
            Assert.Equal(chosen, game.current);
        }

        [Fact]
        public void CreditsStayForTheirTimeOrUntilAThenTheMenuComesBackAnew()
        {
            for (int visit = 0; visit < 2; visit++)
            {
                Idle();
                Tap(Keys.Down);
                Idle();
                Tap(Keys.Down);
                Tap(Keys.A);
                Assert.Equal(GameLoop.state.CREDIT_SPLASH, game.current);
                Assert.Equal("CreditsScreen", XNACS1Base.World.BackgroundTexture);
                Assert.Empty(Drawn<XNACS1Rectangle>());
                int ticks = 0;
                while (game.current == GameLoop.state.CREDIT_SPLASH)
                {
                    Tick(visit == 1 ? Keys.A : Keys.None);
                    ticks++;
                }
                // The first visit runs its full five seconds of ticks; on the second, A ends it on
                // the first tick.
                Assert.Equal(visit == 0 ? 5 * XNACS1Base.World.TicksInASecond : 1, ticks);
                // One more tick rebuilds the menu with Start selected.
                Tick();
                Assert.Equal(15, Drawn("Start").CenterX);
                Assert.Equal("background", XNACS1Base.World.BackgroundTexture);
            }
        }
    }
}
