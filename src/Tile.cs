using Microsoft.Xna.Framework;
using XNACS1Lib;

namespace RunnuR
{
    /// <summary>
    /// One cell of a layer, drawn from its spriteSetting's sprite sheet; TileFactory sets its type
    /// and frame.
    /// </summary>
    public class Tile : XNACS1Rectangle
    {
        public enum type
        {
            INVISIBLE,
            BLACK,
            WHITE,
            GREY,
            GOLD,
            SOLID,
            JUMP,
            TOP,
            SIDE,
            PIT,
            RED,
            GREEN,
            BACKGROUND,
        }

        public type currentType;

        public Tile(Vector2 size, Vector2 center, spriteSetting s)
            : base(center, size.X, size.Y)
        {
            SetTextureSpriteSheet(s.textureName, s.cols, s.rows, s.padding);
            UseSpriteSheet = true;
        }
    }
}
