/*
 * Pairs a tile type with a Vector2 sprite value.
 */
using Microsoft.Xna.Framework;

namespace RunnuR
{
    public struct TileStamp
    {
        public Tile.type type;
        public Vector2 sprite;
    }
}
