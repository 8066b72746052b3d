// Stand-in for the XNACS1Lib teaching library's game base, which no registry serves: one
// Windows Forms window, a fixed tick, the world's coordinates, random numbers, the top status
// line, and the sound device, which only prints the name of each cue on standard output.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using XNACS1Lib.XNACS1Lib.GamePadSupport;

namespace XNACS1Lib
{
    public abstract class XNACS1Base : IDisposable
    {
        internal const int kWindowWidth = 800;
        internal const int kWindowHeight = 480;

        private static readonly Random random = new Random();

        public static readonly World World = new World();
        public static readonly GamePadStruct GamePad = new GamePadStruct();

        internal static string TopStatus;

        private GameWindow window;

        public static void PlayACue(string cueName)
        {
            Console.WriteLine("Cue: " + cueName);
        }

        public static void PlayBackgroundAudio(string audioName, float volume)
        {
            Console.WriteLine("Background audio: " + audioName);
        }

        public static void EchoToTopStatus(string text)
        {
            TopStatus = text;
        }

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float RandomFloat()
        {
            return (float)random.NextDouble();
        }

        public static float RandomFloat(float min, float max)
        {
            return min + RandomFloat() * (max - min);
        }

        /// <summary>
        /// The game's work for one tick.
        /// </summary>
        protected abstract void UpdateWorld();

        /// <summary>
        /// Closes the window, so that Run returns.
        /// </summary>
        protected void Exit()
        {
            if (window != null)
            {
                window.Close();
            }
        }

        /// <summary>
        /// One tick: the held keys become the gamepad, the game updates, then every travelling
        /// primitive of the auto-draw set moves by its velocity.
        /// </summary>
        internal void Tick(ICollection<Keys> keysDown)
        {
            GamePad.Update(keysDown);
            UpdateWorld();
            foreach (XNACS1Rectangle primitive in XNACS1Rectangle.AutoDrawSetSnapshot())
            {
                if (primitive.ShouldTravel)
                {
                    primitive.Center += primitive.Velocity;
                }
            }
        }

        public void Run()
        {
            using (window = new GameWindow(this))
            {
                Application.Run(window);
            }
        }

        public void Dispose()
        {
            // The window is released when Run returns; nothing else is held.
        }
    }

    /// <summary>
    /// World coordinates, y up: lower-left corner and width are set, the height follows the
    /// window's aspect.
    /// </summary>
    public class World
    {
        public Vector2 WorldMin { get; private set; }
        public Vector2 WorldDimension { get; private set; }
        public Vector2 WorldMax
        {
            get { return WorldMin + WorldDimension; }
        }

        public int TicksInASecond
        {
            get { return 60; }
        }

        internal string BackgroundTexture { get; private set; }

        internal World()
        {
            SetWorldCoordinate(Vector2.Zero, 100);
        }

        public void SetWorldCoordinate(Vector2 lowerLeft, float width)
        {
            WorldMin = lowerLeft;
            WorldDimension = new Vector2(width, width * XNACS1Base.kWindowHeight / XNACS1Base.kWindowWidth);
        }

        /// <summary>
        /// Null clears the background.
        /// </summary>
        public void SetBackgroundTexture(string textureName)
        {
            BackgroundTexture = textureName;
        }
    }
}
