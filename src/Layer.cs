using System;
using Microsoft.Xna.Framework;

namespace RunnuR
{
    /// <summary>
    /// Columns of tiles covering the camera, plus one spare column so that scrolling shows no gap;
    /// subclasses make the Tile objects and fill each column as it comes round again.
    /// </summary>
    public abstract class Layer
    {
        public enum type
        {
            COLLIDABLE,
            NONCOLLIDABLE,
        }

        protected Tile[][] tiles;
        protected Vector2 tileSize;
        protected Vector2 cameraLowerLeft;
        private type layerType;
        private float speedMod;

        public Layer(Vector2 tileSize, Vector2 cameraSize, Vector2 cameraLowerLeft, type layerType, float speedMod)
        {
            this.tileSize = tileSize;
            this.cameraLowerLeft = cameraLowerLeft;
            this.layerType = layerType;
            this.speedMod = speedMod;

            tiles = new Tile[(int)Math.Ceiling(cameraSize.X / tileSize.X) + 1][];
            for (int x = 0; x < tiles.Length; x++)
            {
                tiles[x] = new Tile[(int)Math.Ceiling(cameraSize.Y / tileSize.Y)];
            }
        }

        /// <summary>
        /// Scrolls every tile by delta times the layer's speed; a column that has left the camera
        /// on the left moves to the right end and is filled anew. A collidable layer then meets
        /// both runners.
        /// </summary>
        public void update(Vector2 delta, Hero player)
        {
            for (int x = 0; x < tiles.Length; x++)
            {
                foreach (Tile tile in tiles[x])
                {
                    tile.Center += delta * speedMod;
                }
                if (tiles[x][0].CenterX + tileSize.X / 2 < cameraLowerLeft.X)
                {
                    foreach (Tile tile in tiles[x])
                    {
                        tile.CenterX += tiles.Length * tileSize.X;
                    }
                    setNewCol(ref tiles[x]);
                }
            }

            if (layerType == type.COLLIDABLE)
            {
                collide(player.top);
                collide(player.bot);
            }
        }

        /// <summary>
        /// NormalDirection tells which way is up for the runner: the ground holds a landing runner
        /// on its face, a wall of the other colour kills it, and gold is taken.
        /// </summary>
        private void collide(Actor runner)
        {
            for (int x = 0; x < tiles.Length; x++)
            {
                for (int y = 0; y < tiles[x].Length; y++)
                {
                    Tile tile = tiles[x][y];
                    if (!tile.Visible ||
                        Math.Abs(tile.CenterX - runner.CenterX) >= (tile.Width + runner.Width) / 2 ||
                        Math.Abs(tile.CenterY - runner.CenterY) >= (tile.Height + runner.Height) / 2)
                    {
                        continue;
                    }
                    switch (tile.currentType)
                    {
                        case Tile.type.SOLID:
                            runner.CenterY = tile.CenterY + runner.NormalDirection.Y * (tile.Height + runner.Height) / 2;
                            runner.VelocityY = 0;
                            runner.spriteRunning();
                            break;
                        case Tile.type.BLACK:
                        case Tile.type.WHITE:
                            // A runner passes walls of its own colour; a hit counts once.
                            if (runner.alive && (tile.currentType == Tile.type.BLACK) != (runner.state == Actor.colorState.BLACK))
                            {
                                vars.score -= vars.kScoreHitDeduction;
                                runner.alive = false;
                            }
                            break;
                        case Tile.type.GOLD:
                            vars.score += vars.kCoinScoreBonus;
                            TileFactory.setTile(ref tiles[x][y], Tile.type.INVISIBLE, TileFactory.DEFAULT);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes every tile out of the draw set.
        /// </summary>
        public void kill()
        {
            foreach (Tile[] column in tiles)
            {
                foreach (Tile tile in column)
                {
                    tile.RemoveFromAutoDrawSet();
                }
            }
        }

        public abstract void setNewCol(ref Tile[] oldTiles);
    }
}
