// Stand-in for XNACS1Lib's XNA window and renderer, drawn with Windows Forms: it ticks the game
// World.TicksInASecond times a second and paints the background, the auto-draw set and the top
// status line. Textures are Content/NAME.png beside the program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Microsoft.Xna.Framework;

namespace XNACS1Lib
{
    internal class GameWindow : Form
    {
        private readonly HashSet<Keys> keysHeld = new HashSet<Keys>();
        // Every key held at some moment since the last tick, so that a short tap is not missed.
        private readonly HashSet<Keys> keysSeen = new HashSet<Keys>();
        private readonly Dictionary<string, Image> textures = new Dictionary<string, Image>();
        private readonly Font labelFont = new Font(FontFamily.GenericSansSerif, 12f);
        private readonly StringFormat centered = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        public GameWindow(XNACS1Base game)
        {
            Text = Application.ProductName;
            ClientSize = new Size(XNACS1Base.kWindowWidth, XNACS1Base.kWindowHeight);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            DoubleBuffered = true;
            Timer timer = new Timer { Interval = 1000 / XNACS1Base.World.TicksInASecond };
            timer.Tick += delegate
            {
                game.Tick(keysSeen);
                keysSeen.Clear();
                keysSeen.UnionWith(keysHeld);
                Invalidate();
            };
            FormClosed += delegate { timer.Stop(); };
            timer.Start();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            keysHeld.Add(e.KeyCode);
            keysSeen.Add(e.KeyCode);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            keysHeld.Remove(e.KeyCode);
        }

        private Image LoadTexture(string textureName)
        {
            if (textureName == null)
            {
                return null;
            }
            Image image;
            if (!textures.TryGetValue(textureName, out image))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", textureName + ".png");
                // A missing file is cached as null, so the primitive falls back to its fill
                // colour. XNA's ContentManager.Load instead throws ContentLoadException for an
                // asset it cannot find.
                image = File.Exists(path) ? Image.FromFile(path) : null;
                textures[textureName] = image;
            }
            return image;
        }

        private static System.Drawing.Color ToDrawing(Microsoft.Xna.Framework.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.Clear(System.Drawing.Color.Black);
            World world = XNACS1Base.World;
            Image background = LoadTexture(world.BackgroundTexture);
            if (background != null)
            {
                g.DrawImage(background, ClientRectangle);
            }

            float scale = ClientSize.Width / world.WorldDimension.X;
            foreach (XNACS1Rectangle primitive in XNACS1Rectangle.AutoDrawSetSnapshot())
            {
                if (!primitive.Visible)
                {
                    continue;
                }
                Vector2 offset = primitive.Center - world.WorldMin;
                GraphicsState state = g.Save();
                g.TranslateTransform(offset.X * scale, ClientSize.Height - offset.Y * scale);
                g.RotateTransform(-primitive.RotateAngle);
                RectangleF box = new RectangleF(-primitive.Width * scale / 2, -primitive.Height * scale / 2,
                    primitive.Width * scale, primitive.Height * scale);
                Image texture = LoadTexture(primitive.Texture);
                if (texture != null)
                {
                    RectangleF source = primitive.SourceRectangle(texture.Size);
                    // Half a pixel in from the frame's edges, so that scaling blends in no neighbour.
                    source.Inflate(-0.5f, -0.5f);
                    g.DrawImage(texture, box, source, GraphicsUnit.Pixel);
                }
                else if (primitive.Color.A > 0)
                {
                    using (Brush fill = new SolidBrush(ToDrawing(primitive.Color)))
                    {
                        g.FillRectangle(fill, box);
                    }
                }
                if (!string.IsNullOrEmpty(primitive.Label))
                {
                    using (Brush text = new SolidBrush(ToDrawing(primitive.LabelColor)))
                    {
                        g.DrawString(primitive.Label, labelFont, text, PointF.Empty, centered);
                    }
                }
                g.Restore(state);
            }

            if (XNACS1Base.TopStatus != null)
            {
                g.DrawString(XNACS1Base.TopStatus, labelFont, Brushes.Black, 4, 4);
            }
        }
    }
}
