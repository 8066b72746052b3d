using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using XNACS1Lib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RunnuR.Tests
{
    /// <summary>
    /// Each test starts a new GameLoop on an empty draw set, without a local score table, and
    /// drives it tick by tick with the keys that the window would pass.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly GameLoop game;
        protected readonly StringWriter output = new StringWriter();

        protected GameTest()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HighScores.json"));
            foreach (XNACS1Rectangle primitive in XNACS1Rectangle.AutoDrawSetSnapshot())
            {
                primitive.RemoveFromAutoDrawSet();
            }
            Console.SetOut(output);
            game = NewGame();
        }

        protected static GameLoop NewGame()
        {
            GameLoop newGame = new GameLoop();
            newGame.Tick(new Keys[0]);
            return newGame;
        }

        protected void Tick(params Keys[] keys)
        {
            game.Tick(keys);
        }

        protected void Tap(Keys key)
        {
            Tick(key);
            Tick();
        }

        /// <summary>
        /// Ticks without keys; enough of them also let the menu's d-pad delay run out.
        /// </summary>
        protected void Idle(int ticks = 8)
        {
            for (int i = 0; i < ticks; i++)
            {
                Tick();
            }
        }

        protected static IEnumerable<T> Drawn<T>()
        {
            return XNACS1Rectangle.AutoDrawSetSnapshot().OfType<T>();
        }

        protected static XNACS1Rectangle Labelled(string start)
        {
            return Drawn<XNACS1Rectangle>().SingleOrDefault(r => r.Label != null && r.Label.StartsWith(start));
        }

        protected int Count(string printed)
        {
            return output.ToString().Split('\n').Count(line => line.Trim() == printed);
        }

        /// <summary>
        /// The top runner for side 1, the bottom one for -1.
        /// </summary>
        protected static Actor Runner(int side)
        {
            return Drawn<Actor>().Single(a => a.NormalDirection.Y == side);
        }

        /// <summary>
        /// Start in the menu, then ticks until both runners have landed.
        /// </summary>
        protected void StartRun()
        {
            Tap(Keys.A);
            Idle(20);
        }

        /// <summary>
        /// The collidable tiles that sit at the runner after this tick's scroll, on its side of
        /// the ground band.
        /// </summary>
        protected static List<Tile> WallAt(Actor runner)
        {
            return Drawn<Tile>().Where(t => t.Texture == "tiles" && Math.Abs(t.CenterX - 1 - runner.CenterX) < 1.75f &&
                t.CenterY * runner.NormalDirection.Y > 3.5f).ToList();
        }

        protected static void Paint(IEnumerable<Tile> tiles, Tile.type type)
        {
            foreach (Tile t in tiles)
            {
                Tile tile = t;
                TileFactory.setTile(ref tile, type, TileFactory.DEFAULT);
            }
        }

        /// <summary>
        /// Ends a run with Back, through to the name entry or the board.
        /// </summary>
        protected void RunAndQuit()
        {
            StartRun();
            Tap(Keys.Escape);
            Tick();
        }
    }
}
