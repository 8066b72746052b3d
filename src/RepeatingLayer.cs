/*
 * A layer whose columns cycle through a fixed set of tile stamp columns. Each setNewCol call
 * copies the next source column's types and sprites into the given tiles, wrapping back to the
 * first column after the last. The constructor places every tile on the grid from the camera's
 * lower-left corner and then fills the columns in order. Column x therefore starts as source
 * column x modulo the source length.
 */
using Microsoft.Xna.Framework;

namespace RunnuR
{
    public class RepeatingLayer : Layer
    {
        private TileStamp[][] source;
        int sourcePos;

        public RepeatingLayer(Vector2 tileSize, Vector2 cameraSize, Vector2 cameraLowerLeft, Layer.type layerType, float speedMod, spriteSetting s, TileStamp[][] source) : base(
            tileSize, cameraSize, cameraLowerLeft, layerType, speedMod)
        {
            this.source = source;
            sourcePos = 0;

            Vector2 pos;

            for (int x = 0; x < tiles.Length; x++)
            {
                for (int y = 0; y < tiles[x].Length; y++)
                {
                    pos = (this.cameraLowerLeft + this.tileSize * new Vector2(x, y) + this.tileSize / 2);
                    this.tiles[x][y] = new Tile(this.tileSize, pos, s);
                    this.tiles[x][y].Center = this.cameraLowerLeft + new Vector2(x, y) * this.tileSize + this.tileSize / 2;

                }
                this.setNewCol(ref this.tiles[x]);
            }
        }

        public override void setNewCol(ref Tile[] oldTiles)
        {
            // Only rows present in both arrays are copied. Tiles past the end of the source column
            // keep their earlier type and sprite.
            for (int i = 0; i < oldTiles.Length && i<source[sourcePos].Length; i++)
            {
                TileFactory.setTile(ref oldTiles[i], source[sourcePos][i].type, source[sourcePos][i].sprite);
            }
            // With 3 source columns, sourcePos runs 0, 1, 2, 0, and so on.
            sourcePos = (sourcePos + 1) % (source.GetLength(0));
        }
    }
}
