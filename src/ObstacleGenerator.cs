/*
 * Places an obstacle in one column of tiles after a random countdown. set arms the generator with
 * a count. Each call to generate while armed counts down, and when the count hits zero it disarms
 * and draws two different states. A black or white state fills the top or bottom band of the
 * column, and grey instead drops a single gold tile into that band.
 */
using XNACS1Lib;
using Microsoft.Xna.Framework;

namespace RunnuR
{
    public class ObstacleGenerator
    {
        int blocks;
        int obstacles;

        int count;
        int pos;

        bool make;

        public bool triggered;

        public ObstacleGenerator()
        {
            triggered = false;
        }

        public void set(int max)
        {
            // The countdown comes from RandomInt(1, max). Each armed call to generate takes one
            // off it, so the obstacle appears count calls later.
            count = XNACS1Base.RandomInt(1, max);
            triggered = true;
        }

        public state getState()
        {
            //gets a random state

            int num = XNACS1Base.RandomInt(0, 5);
            state st = state.grey;

            switch (num)
            {
                case 0:
                case 1:
                    st = state.black;
                    break;
                case 2:
                case 3:
                    st = state.white;
                    break;
                case 4:
                    st = state.grey;
                    break;
            }

            return st;
        }

        public void generate(ref Tile[] oldTiles, int top, int bot, int halfway)
        {
            if (triggered) count--;

            //trigger
            if (count == 0 && triggered)
            {
                triggered = false;

                state topState = getState();
                state botState = getState();

                // The bottom state is redrawn until it differs from the top, so the two halves
                // never get the same obstacle.
                while (topState == botState)
                {
                    botState = getState();
                }

                //black or white state for top

                if (topState == state.black || topState == state.white)
                {
                    // The top band is every index above top, up to the end of the array.
                    for (int i = top + 1; i < oldTiles.Length; i++)
                    {
                        switch (topState)
                        {
                            case state.black:
                                TileFactory.setTile(ref oldTiles[i], Tile.type.BLACK, TileFactory.BLACK);
                                break;

                            case state.white:
                                TileFactory.setTile(ref oldTiles[i], Tile.type.WHITE, TileFactory.WHITE);
                                break;
                        }
                    }
                }
                else if (topState == state.grey)
                {
                    //gold bar
                    pos = XNACS1Base.RandomInt(top + 1, oldTiles.Length - 1);
                    // A grey top puts one GOLD tile at a random index above top, using the GOLD
                    // sprite.
                    TileFactory.setTile(ref oldTiles[pos], Tile.type.GOLD, TileFactory.GOLD);
                }

                // The bottom band is indices 0 to bot - 1. A grey bottom places a single gold tile
                // in that band instead.
                if (botState == state.black || botState == state.white)
                {
                    //black or white state for bot
                    for (int j = 0; j < bot; j++)
                    {
                        switch (botState)
                        {
                            case state.black:
                                TileFactory.setTile(ref oldTiles[j], Tile.type.BLACK, TileFactory.BLACK);
                                break;

                            case state.white:
                                TileFactory.setTile(ref oldTiles[j], Tile.type.WHITE, TileFactory.WHITE);
                                break;
                        }
                    }
                }
                else if (botState == state.grey)
                {
                    //gold bar
                    pos = XNACS1Base.RandomInt(1, bot);
                    // The type is still GOLD, but the sprite is the BGOLD cell.
                    TileFactory.setTile(ref oldTiles[pos], Tile.type.GOLD, TileFactory.BGOLD);
                }
            }

            //end trigger

            if (count == blocks) count = -1;
        }
    }
}
