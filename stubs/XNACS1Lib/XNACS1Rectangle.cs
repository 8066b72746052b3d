// Stand-in for XNACS1Lib's rectangle primitive: a box in world coordinates that is drawn while it
// is in the auto-draw set, in the set's order, and moves by its velocity each tick when it travels.
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Xna.Framework;
using Color = Microsoft.Xna.Framework.Color;

namespace XNACS1Lib
{
    public class XNACS1Rectangle
    {
        // Finalizers remove primitives from another thread, so every use takes the lock.
        private static readonly List<XNACS1Rectangle> autoDrawSet = new List<XNACS1Rectangle>();

        private int sheetColumns = 1;
        private int sheetRows = 1;
        private int sheetPadding;

        public Vector2 Center { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public Vector2 Velocity { get; set; }
        public bool ShouldTravel { get; set; }
        public Vector2 NormalDirection { get; set; }
        public Color Color { get; set; }
        public bool Visible { get; set; }
        public string Texture { get; set; }
        public bool UseSpriteSheet { get; set; }
        public int CurrentSpriteSheetFrameX { get; set; }
        public int CurrentSpriteSheetFrameY { get; set; }
        public string Label { get; set; }
        public Color LabelColor { get; set; }
        /// <summary>
        /// Degrees, counter-clockwise.
        /// </summary>
        public float RotateAngle { get; set; }

        public XNACS1Rectangle(Vector2 center, float width, float height)
        {
            Center = center;
            Width = width;
            Height = height;
            NormalDirection = new Vector2(0, 1);
            Color = Color.White;
            LabelColor = Color.Black;
            Visible = true;
            AddToAutoDrawSet();
        }

        public float CenterX
        {
            get { return Center.X; }
            set { Center = new Vector2(value, Center.Y); }
        }

        public float CenterY
        {
            get { return Center.Y; }
            set { Center = new Vector2(Center.X, value); }
        }

        public float VelocityY
        {
            get { return Velocity.Y; }
            set { Velocity = new Vector2(Velocity.X, value); }
        }

        /// <summary>
        /// Length of the velocity; setting it keeps the direction.
        /// </summary>
        public float Speed
        {
            get { return Velocity.Length(); }
            set
            {
                Vector2 direction = Velocity;
                direction.Normalize();
                Velocity = direction * value;
            }
        }

        public void SetTextureSpriteSheet(string textureName, int columns, int rows, int padding)
        {
            Texture = textureName;
            sheetColumns = columns;
            sheetRows = rows;
            sheetPadding = padding;
        }

        /// <summary>
        /// The part of the texture that is drawn: the whole image, or the current frame of the
        /// sprite sheet, whose rows are padding pixels apart.
        /// </summary>
        internal RectangleF SourceRectangle(Size image)
        {
            if (!UseSpriteSheet)
            {
                return new RectangleF(0, 0, image.Width, image.Height);
            }
            float frameWidth = (float)image.Width / sheetColumns;
            float frameHeight = (float)(image.Height - sheetPadding * (sheetRows - 1)) / sheetRows;
            return new RectangleF(CurrentSpriteSheetFrameX * frameWidth,
                CurrentSpriteSheetFrameY * (frameHeight + sheetPadding), frameWidth, frameHeight);
        }

        public void AddToAutoDrawSet()
        {
            lock (autoDrawSet)
            {
                if (!autoDrawSet.Contains(this))
                {
                    autoDrawSet.Add(this);
                }
            }
        }

        public void RemoveFromAutoDrawSet()
        {
            lock (autoDrawSet)
            {
                autoDrawSet.Remove(this);
            }
        }

        /// <summary>
        /// Moves a primitive of the set to the end of the draw order, above the others.
        /// </summary>
        public void TopOfAutoDrawSet()
        {
            lock (autoDrawSet)
            {
                if (autoDrawSet.Remove(this))
                {
                    autoDrawSet.Add(this);
                }
            }
        }

        internal static XNACS1Rectangle[] AutoDrawSetSnapshot()
        {
            lock (autoDrawSet)
            {
                return autoDrawSet.ToArray();
            }
        }
    }
}
