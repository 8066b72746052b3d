using Microsoft.Xna.Framework;

namespace RunnuR
{
    /// <summary>
    /// The collidable layer: a ground band of the two middle rows, mirrored across y = 0 as Hero
    /// keeps the runners, with walls and gold from its ObstacleGenerator at random gaps.
    /// </summary>
    public class RandomLayer : Layer
    {
        /// <summary>
        /// Bound of the random gap, in columns, before the next obstacle; RandomInt stays below it.
        /// </summary>
        private const int kMaxObstacleGap = 30;

        private int halfway;
        private ObstacleGenerator generator;

        public RandomLayer(Vector2 tileSize, Vector2 cameraSize, Vector2 cameraLowerLeft, Layer.type layerType, float speedMod, spriteSetting s) : base(
            tileSize, cameraSize, cameraLowerLeft, layerType, speedMod)
        {
            halfway = tiles[0].Length / 2;
            for (int x = 0; x < tiles.Length; x++)
            {
                for (int y = 0; y < tiles[x].Length; y++)
                {
                    // Rows are counted from y = 0: row halfway lies just above it.
                    Vector2 pos = new Vector2(this.cameraLowerLeft.X, 0) + this.tileSize * new Vector2(x, y - halfway) + this.tileSize / 2;
                    this.tiles[x][y] = new Tile(this.tileSize, pos, s);
                }
                this.setNewCol(ref this.tiles[x]);
            }
            // The first screen is plain ground; obstacles come after it.
            generator = new ObstacleGenerator();
            generator.set(kMaxObstacleGap);
        }

        public override void setNewCol(ref Tile[] oldTiles)
        {
            for (int i = 0; i < oldTiles.Length; i++)
            {
                if (i == halfway)
                {
                    TileFactory.setTile(ref oldTiles[i], Tile.type.SOLID, TileFactory.GROUND_TOP);
                }
                else if (i == halfway - 1)
                {
                    TileFactory.setTile(ref oldTiles[i], Tile.type.SOLID, TileFactory.UNDER_TOP);
                }
                else
                {
                    TileFactory.setTile(ref oldTiles[i], Tile.type.INVISIBLE, TileFactory.DEFAULT);
                }
            }
            if (generator != null)
            {
                generator.generate(ref oldTiles, halfway, halfway - 1, halfway);
                if (!generator.triggered)
                {
                    generator.set(kMaxObstacleGap);
                }
            }
        }
    }
}
