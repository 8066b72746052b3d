/*
 * Main menu that draws four buttons and turns gamepad input into the next game state. The first
 * update after entering the menu builds the buttons through trigger. Later updates move the
 * selection with the B button or the d-pad, and the selected button sits 5 units to the right of
 * the others. Pressing A hides the buttons, clears triggered so the next visit rebuilds them, and
 * returns the chosen state; every other frame returns MENU.
 */
using XNACS1Lib;
using XNACS1Lib.XNACS1Lib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RunnuR
{
    public class MenuState : IGameState
    {
        /// <summary>
        /// Frames to wait between d-pad moves while the pad is held, so one press does not skip
        /// several items.
        /// </summary>
        private const int kDpadDelay = 7;

        public enum selected
        {
            start,
            credits,
            scoreboard,
            exit
        }
        private XNACS1Rectangle start, credits, scoreboard, exit;
        private selected current;
        /// <summary>
        /// True while this visit's buttons exist. It is cleared on A so trigger runs again on the
        /// next visit.
        /// </summary>
        public bool triggered;
        /// <summary>
        /// Counts down once per update, and d-pad moves are allowed only at zero. It starts at 0.
        /// </summary>
        private int dpadDelay;

        public MenuState()
        {
            triggered = false;
            // Uses the same world coordinates as the play screen.
            XNACS1Base.World.SetWorldCoordinate(PlayState.WORLD_LLC, PlayState.WORLD_SIZE.X);

        }
        /// <summary>
        /// Creates new rectangles on every call; the previous ones were taken out of the auto-draw
        /// set when the menu was left.
        /// </summary>
        public void trigger()
        {
            XNACS1Base.World.SetBackgroundTexture("background");

            // Buttons stack downward 10 units apart, at y = 15, 5, -5 and -15.
            float y = 15;
            // Start sits at x = 15 and the rest at x = 10 because Start is selected first. The
            // selected button is always the one shifted 5 units right.
            start = new XNACS1Rectangle(new Vector2(15f, y), 10f, 5f);
            start.Texture = "Start";
            start.Visible = true;

            scoreboard = new XNACS1Rectangle(new Vector2(10f, y - 10), 10f, 5f);
            scoreboard.Texture = "Scoreboard";
            scoreboard.Visible = true;

            credits = new XNACS1Rectangle(new Vector2(10, y - 20), 10, 5);
            credits.Texture = "Credits";
            credits.Visible = true;

            exit = new XNACS1Rectangle(new Vector2(10, y - 30), 10, 5);
            exit.Texture = "Exit";
            exit.Visible = true;

            current = selected.start;
        }

        public GameLoop.state update(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            // This is checked before the build below, so an A press on the frame the menu is first
            // entered is ignored.
            if (triggered && XNACS1Base.GamePad.ButtonAClicked())
            {
                start.Visible = false;
                start.RemoveFromAutoDrawSet();
                scoreboard.Visible = false;
                scoreboard.RemoveFromAutoDrawSet();
                credits.Visible = false;
                credits.RemoveFromAutoDrawSet();
                exit.Visible = false;
                exit.RemoveFromAutoDrawSet();
                triggered = false ;
                // Each selection maps directly to the next game state. current is only ever set to
                // one of the four values, so default is not reached.
                switch (current)
                {
                    case selected.start:
                        return GameLoop.state.PLAYING;

                    case selected.scoreboard:
                        return GameLoop.state.HIGHSCORE;

                    case selected.credits:
                        return GameLoop.state.CREDIT_SPLASH;

                    case selected.exit:
                        return GameLoop.state.DEINITIALIZING;

                    default:
                        break;
                }
            }

            if (!triggered)
            {
                trigger();
                triggered = true;
            }

            if (dpadDelay > 0)
            {
                --dpadDelay;
            }

            // B moves the selection on every click regardless of the delay and does not start the
            // delay. Down moves it only once the delay has run out, then restarts it, so holding
            // Down moves once every 7 frames.
            bool moveMenu = XNACS1Base.GamePad.ButtonBClicked();
            if (moveMenu ||
                (dpadDelay == 0 && XNACS1Base.GamePad.Dpad.Down == Microsoft.Xna.Framework.Input.ButtonState.Pressed))
            {
                if (!moveMenu)
                {
                    dpadDelay = kDpadDelay;
                }
                // Moving down wraps from Exit back to Start. Each case pulls the old item back 5
                // units and pushes the new one out 5, so exactly one item stays shifted.
                switch (current)
                {
                    case selected.start:
                        current = selected.scoreboard;
                        start.CenterX -= 5;
                        scoreboard.CenterX += 5;
                        break;

                    case selected.scoreboard:
                        current = selected.credits;
                        scoreboard.CenterX -= 5;
                        credits.CenterX += 5;
                        break;

                    case selected.credits:
                        current = selected.exit;
                        credits.CenterX -= 5;
                        exit.CenterX += 5;
                        break;

                    case selected.exit:
                        current = selected.start;
                        exit.CenterX -= 5;
                        start.CenterX += 5;
                        break;

                    default:
                        break;
                }
            }
            else if (dpadDelay == 0 &&
                XNACS1Base.GamePad.Dpad.Up == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
            {
                // Up is only checked when neither B nor Down acted this frame, and it always
                // restarts the delay.
                dpadDelay = kDpadDelay;
                // Mirror of the downward cycle, with Start wrapping to Exit.
                switch (current)
                {
                    case selected.start:
                        current = selected.exit;
                        start.CenterX -= 5;
                        exit.CenterX += 5;
                        break;

                    case selected.scoreboard:
                        current = selected.start;
                        scoreboard.CenterX -= 5;
                        start.CenterX += 5;
                        break;

                    case selected.credits:
                        current = selected.scoreboard;
                        credits.CenterX -= 5;
                        scoreboard.CenterX += 5;
                        break;

                    case selected.exit:
                        current = selected.credits;
                        exit.CenterX -= 5;
                        credits.CenterX += 5;
                        break;

                    default:
                        break;
                }
            }

            // Stays in the menu until A picks an item.
            return GameLoop.state.MENU;
        }
    }
}
