using System.Collections.Generic;
using XNACS1Lib;

namespace RunnuR
{
    /// <summary>
    /// The start: makes every screen once, runs the current one each tick with the gamepad and
    /// switches to the state that it returns; DEINITIALIZING closes the window.
    /// </summary>
    public class GameLoop : XNACS1Base
    {
        public enum state
        {
            PLAYING,
            MENU,
            HIGHSCORE,
            CREDIT_SPLASH,
            DEINITIALIZING,
        }

        private const int kCreditSeconds = 5;

        private Dictionary<state, IGameState> states;
        internal state current = state.MENU;

        public GameLoop()
        {
            states = new Dictionary<state, IGameState>
            {
                { state.MENU, new MenuState() },
                { state.PLAYING, new PlayState() },
                { state.HIGHSCORE, new HighScoreState() },
                { state.CREDIT_SPLASH, new SplashState(kCreditSeconds, "CreditsScreen", state.MENU, state.CREDIT_SPLASH, null) },
            };
        }

        protected override void UpdateWorld()
        {
            current = states[current].update(GamePad);
            if (current == state.DEINITIALIZING)
            {
                Exit();
            }
        }
    }
}
