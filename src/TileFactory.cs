/*
 * A static table of sprite-sheet cells, each as (column X, row Y), plus setTile, which applies a
 * tile type and a cell to an existing tile in place. setTile writes the frame first and then sets
 * currentType and visibility by type. INVISIBLE hides the tile, the other listed types show it,
 * and any unlisted value hides it and resets the frame to DEFAULT.
 */
using Microsoft.Xna.Framework;

namespace RunnuR
{
    public static class TileFactory
    {
        /// <summary>
        /// The cell used by the default case of setTile.
        /// </summary>
        public static readonly Vector2 DEFAULT = new Vector2(0, 0);

        public static readonly Vector2 GROUND_TOP_LEFT = new Vector2(1, 0);
        public static readonly Vector2 GROUND_TOP = new Vector2(2, 0);
        public static readonly Vector2 GROUND_TOP_RIGHT = new Vector2(3, 0);

        public static readonly Vector2 GROUND_MID = new Vector2(0, 1);
        public static readonly Vector2 GROUND_MID_LEFT = new Vector2(1, 1);
        public static readonly Vector2 GROUND_MID_RIGHT = new Vector2(3, 1);

        public static readonly Vector2 GROUND_BOT_LEFT = new Vector2(1, 2);
        public static readonly Vector2 GROUND_BOT = new Vector2(2, 2);
        public static readonly Vector2 GROUND_BOT_RIGHT = new Vector2(3, 2);

        public static readonly Vector2 UNDER_MID = new Vector2(0, 4);
        public static readonly Vector2 UNDER_MID_LEFT = new Vector2(1, 4);
        public static readonly Vector2 UNDER_MID_RIGHT = new Vector2(3, 4);
        public static readonly Vector2 UNDER_TOP = new Vector2(2, 5);
        public static readonly Vector2 UNDER_TOP_LEFT = new Vector2(1, 5);
        public static readonly Vector2 UNDER_TOP_RIGHT = new Vector2(3, 5);



        //arrows, Black holes
        public static readonly Vector2 RED_ARROW = new Vector2(4, 2);
        /// <summary>
        /// GREEN_ARROW and JUMP share cell (4,3), and BGOLD and GREY share cell (5,1). Tiles using
        /// the same cell look alike even when their types differ.
        /// </summary>
        public static readonly Vector2 GREEN_ARROW = new Vector2(4, 3);
        public static readonly Vector2 PIT = new Vector2(5, 3);
        public static readonly Vector2 BLACK = new Vector2(4, 1);
        public static readonly Vector2 WHITE = new Vector2(4, 0);

        //gold bars for bonus
        public static readonly Vector2 JUMP = new Vector2(4, 3);
        public static readonly Vector2 GOLD = new Vector2(5, 0);
        public static readonly Vector2 BGOLD = new Vector2(5, 1);
        public static readonly Vector2 GREY = new Vector2(5, 1);



        /// <summary>
        /// Callers pass array elements by ref, such as oldTiles[i]. The frame is written before the
        /// switch so that the default case can overwrite it.
        /// </summary>
        public static void setTile(ref Tile product, Tile.type newType, Vector2 sprite)
        {
            product.CurrentSpriteSheetFrameX = (int)sprite.X;
            product.CurrentSpriteSheetFrameY = (int)sprite.Y;

            switch (newType)
            {
                // INVISIBLE keeps the given frame but hides the tile.
                case Tile.type.INVISIBLE:
                    product.currentType = newType;
                    product.Visible = false;
                    break;
                case Tile.type.BLACK:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.WHITE:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.GREY:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.GOLD:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.SOLID:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.JUMP:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.TOP:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.SIDE:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                case Tile.type.PIT:
                    product.currentType = newType;
                    product.Visible = true;
                    break;

                case Tile.type.RED:
                    product.currentType = newType;
                    product.Visible = true;
                    break;

                case Tile.type.GREEN:
                    product.currentType = newType;
                    product.Visible = true;
                    break;

                case Tile.type.BACKGROUND:
                    product.currentType = newType;
                    product.Visible = true;
                    break;
                // An unlisted type still gets stored, but the tile is hidden and its frame falls
                // back to DEFAULT, whatever sprite was passed.
                default:
                    product.currentType = newType;
                    product.Visible = false;
                    product.CurrentSpriteSheetFrameX = (int)TileFactory.DEFAULT.X;
                    product.CurrentSpriteSheetFrameY = (int)TileFactory.DEFAULT.Y;
                    break;
            }
        }
    }
}
