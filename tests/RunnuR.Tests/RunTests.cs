/*
 * Tests a run: two runners mirrored across y = 0 on the ground band, parallax layers scrolling at
 * their own speeds, a point per tick, jumping and colour swapping, walls that pass or kill by
 * colour, gold, the death sequence and the random obstacle layer. Most tests start a run through
 * GameTest and repaint the tiles just ahead of a runner to set up a collision on the next tick.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using XNACS1Lib;
using Xunit;

namespace RunnuR.Tests
{
    public class RunTests : GameTest
    {
        /// <summary>
        /// Takes one tile of the layer right of x = 50 to follow across a tick.
        /// </summary>
        private static Tile FirstRightOfMiddle(string texture)
        {
            return Drawn<Tile>().First(t => t.Texture == texture && t.CenterX > 50);
        }

        [Fact]
        public void StartScrollsTheLayersAtTheirSpeedsWithBothRunnersOnTheGround()
        {
            StartRun();
            Assert.Equal(GameLoop.state.PLAYING, game.current);
            foreach (int side in new[] { 1, -1 })
            {
                Actor runner = Runner(side);
                // On the band's face, 3.5 from y = 0, less the fall of the tick after landing.
                Assert.InRange(runner.CenterY * side - runner.Height / 2, 3.5f - WorldPhysics.GRAVITY, 3.5f);
                Assert.Equal(Actor.moveState.RUNNING, runner.mRunState);
            }
            Tile sky = FirstRightOfMiddle("skybox_day"), trees = FirstRightOfMiddle("trees_day"), ground = FirstRightOfMiddle("tiles");
            float skyX = sky.CenterX, treesX = trees.CenterX, groundX = ground.CenterX;
            int score = vars.score;
            Tick();
            // Per tick the sky moves 0.1, the trees 0.5 and the ground 1, all leftward.
            Assert.Equal(skyX - 0.1f, sky.CenterX, 4);
            Assert.Equal(treesX - 0.5f, trees.CenterX, 4);
            Assert.Equal(groundX - 1, ground.CenterX, 4);
            // Each tick adds one point, shown in the top status line.
            Assert.Equal(score + 1, vars.score);
            Assert.Equal("Score: " + vars.score, XNACS1Base.TopStatus);
        }

        /// <summary>
        /// Ticks with the given keys until the top runner stops rising; the bottom one mirrors it.
        /// </summary>
        private float Peak(params Keys[] keys)
        {
            Actor top = Runner(1), bot = Runner(-1);
            // The 100-tick cap bounds the loop; the assert after it checks the runner really
            // stopped rising.
            for (int i = 0; i < 100 && top.VelocityY > 0; i++)
            {
                Tick(keys);
                // Each runner has travelled by its own velocity since the mirroring.
                Assert.InRange(top.CenterY + bot.CenterY, -3, 3);
            }
            Assert.True(top.VelocityY <= 0);
            return top.CenterY;
        }

        [Fact]
        public void AJumpsHigherWhileHeldAndXSwapsColours()
        {
            // All of it runs before the 85th tick of the run, so no obstacle can reach the runners.
            StartRun();
            Actor top = Runner(1), bot = Runner(-1);
            // X turns the top runner white and the bottom one black.
            Tap(Keys.X);
            Assert.Equal(Actor.colorState.WHITE, top.state);
            Assert.Equal(Actor.colorState.BLACK, bot.state);
            Assert.Equal(1, Count("Cue: Swap"));

            float ground = top.CenterY;
            // One tick with A and then none makes a tap; after the fall and Idle the runner is
            // back at its ground height.
            Tick(Keys.A);
            float tapPeak = Peak();
            Assert.Equal(1, Count("Cue: Jump"));
            Idle(10);
            Assert.Equal(ground, top.CenterY, 4);
            Assert.Equal(Actor.moveState.RUNNING, top.mRunState);

            Tick(Keys.A);
            // Holding A through the rise must gain more than 5 units over the tap.
            float heldPeak = Peak(Keys.A);
            Assert.True(heldPeak > tapPeak + 5, heldPeak + " after holding A, " + tapPeak + " after a tap");
            Assert.Equal(2, Count("Cue: Jump"));

            // Held A speeds a flipped runner away from its ground too.
            bot.VelocityY = -1;
            Tick(Keys.A);
            Assert.True(bot.VelocityY < 0, bot.VelocityY + " for the bottom runner");
        }

        [Theory]
        [InlineData(1, Tile.type.BLACK, true)]
        [InlineData(1, Tile.type.WHITE, false)]
        [InlineData(-1, Tile.type.WHITE, true)]
        [InlineData(-1, Tile.type.BLACK, false)]
        public void AWallOfTheRunnersColourIsPassedAndOneOfTheOtherKills(int side, Tile.type wall, bool passes)
        {
            StartRun();
            Actor runner = Runner(side);
            int score = vars.score;
            // Without a swap the top runner passes black walls and the bottom one white; a hit
            // still earns the tick's point but loses kScoreHitDeduction.
            Paint(WallAt(runner), wall);
            Tick();
            Assert.Equal(passes, runner.alive);
            Assert.Equal(score + 1 - (passes ? 0 : vars.kScoreHitDeduction), vars.score);
        }

        [Fact]
        public void GoldAddsTheBonusAndDisappears()
        {
            StartRun();
            Actor top = Runner(1);
            // A wall tile whose bottom is below the runner's centre sits in its path.
            Tile gold = WallAt(top).First(t => t.CenterY - t.Height / 2 < top.CenterY);
            Paint(new[] { gold }, Tile.type.GOLD);
            int score = vars.score;
            Tick();
            // Two ticks to reach the coin: two points plus kCoinScoreBonus.
            Tick();
            Assert.Equal(score + 2 + vars.kCoinScoreBonus, vars.score);
            // The collected tile turns into the invisible type and is hidden.
            Assert.Equal(Tile.type.INVISIBLE, gold.currentType);
            Assert.False(gold.Visible);
        }

        [Fact]
        public void DeathPlaysItsCueOnceExplodesForThreeSecondsThenEndsTheRun()
        {
            StartRun();
            // A white wall kills the top runner.
            Paint(WallAt(Runner(1)), Tile.type.WHITE);
            Tick();
            Tick();
            Assert.Empty(Drawn<Actor>());
            Assert.NotEmpty(Drawn<ExplosionParticle>());
            // Tiles stay through DEATH_TIMER ticks and are gone three ticks later, when the run
            // ends.
            Idle(PlayState.DEATH_TIMER);
            Assert.NotEmpty(Drawn<Tile>());
            Idle(3);
            Assert.Empty(Drawn<Tile>());
            Assert.Equal(1, Count("Cue: Death"));
            Assert.NotNull(Labelled("Final Score: "));
        }

        [Fact]
        public void BackEndsTheRunTheSameWay()
        {
            RunAndQuit();
            Assert.Empty(Drawn<Tile>());
            Assert.Empty(Drawn<Actor>());
            Assert.NotNull(Labelled("Final Score: "));
        }

        [Fact]
        public void ObstaclesKeepComingAtRandomGaps()
        {
            spriteSetting tiles = new spriteSetting { cols = 8, rows = 8, textureName = "tiles" };
            // The layer is built directly, with the play state's world size and lower-left corner.
            RandomLayer layer = new RandomLayer(new Vector2(3.5f, 3.5f), PlayState.WORLD_SIZE, PlayState.WORLD_LLC, Layer.type.COLLIDABLE, 1, tiles);
            // Runners far left of the camera take nothing from the layer.
            Hero away = new Hero(new Vector2(-100, 10), PlayState.PLAYER_OFFSET);
            for (int sample = 0; sample < 5; sample++)
            {
                // More than a screen of new columns each time; no gap is as wide as the screen.
                for (int i = 0; i < 120; i++)
                {
                    // Shifts one unit left per update, like the ground's scroll.
                    layer.update(new Vector2(-1, 0), away);
                }
                // After each batch at least one black, white or gold tile is drawn.
                Assert.Contains(Drawn<Tile>(), t => t.currentType == Tile.type.BLACK || t.currentType == Tile.type.WHITE || t.currentType == Tile.type.GOLD);
            }
        }
    }
}
