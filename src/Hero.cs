/*
 * Runs a two-part player each frame: a top Actor and a bot Actor that mirrors it below. It flags
 * death, handles the swap and jump buttons, updates both halves, then copies one half's movement
 * onto the other. The top half leads when its position changed since the previous frame; otherwise
 * top follows bot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNACS1Lib;
namespace RunnuR
{
    public class Hero
    {
        private static readonly Vector2 UP = new Vector2(0, 1);
        private static readonly Vector2 DOWN = new Vector2(0, -1);
        public Actor top;
        public Actor bot;
        public bool death;
        public Hero(Vector2 startCenter, Vector2 offset)
        { 
            top = new Actor(startCenter + offset,UP, Actor.colorState.BLACK);
            // Bot's Y is negated and the offset is subtracted, so with center (10,5) and offset
            // (0,2) top starts at (10,7) and bot at (10,-7).
            bot = new Actor(startCenter*new Vector2(1,-1)-offset, DOWN, Actor.colorState.WHITE);
            death = false;
        }
        public void update() {
            if (!top.alive||!bot.alive)
            {
                if (!death)
                {
                    XNACS1Base.PlayACue("Death");
                    death = true;
                }

            }
            if (death){
                top.RemoveFromAutoDrawSet();
                bot.RemoveFromAutoDrawSet();
            }
            top.TopOfAutoDrawSet();
            bot.TopOfAutoDrawSet();
            if (XNACS1Base.GamePad.ButtonXClicked())
            {
                XNACS1Base.PlayACue("Swap");


                top.switchState();
                bot.switchState();
            }
            if (XNACS1Base.GamePad.ButtonAClicked()) {
                // The jump cue plays only from a non-jumping state, but jump() is called on every
                // A press.
                if (top.mRunState!=Actor.moveState.JUMPING)
                {
                    XNACS1Base.PlayACue("Jump");
                }
                top.jump();
            
            }
            top.update();
            bot.update();

            //remoirror if top position changed
            if (top.Center!=top.lastPosition)
                bot.botMirror(top);
            else
                top.mirror(bot);
            // Both positions are saved after mirroring, so next frame's change test compares
            // against the final positions.
            top.lastPosition = top.Center;
            bot.lastPosition = bot.Center;
            // Going past the left edge also counts as death.
            if (top.CenterX<0||bot.CenterX<0)
            {
                XNACS1Base.PlayACue("Death");
                death = true;
            }

        }
        public void deinitialize() {
            bot.RemoveFromAutoDrawSet();
            top.RemoveFromAutoDrawSet();
        }

    }
}
