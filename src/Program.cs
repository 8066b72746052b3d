/*
 * Sets the working directory to the executable's folder, so relative paths resolve from there. It
 * then runs GameLoop and disposes it when Run returns.
 */
using System.Windows.Forms;
using XNACS1Lib;
using Microsoft.Xna.Framework;  // for Game
using System.IO;

namespace RunnuR
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            using (GameLoop game = new GameLoop())
            {
                game.Run();
            }
        }
    }
}
