using XNACS1Lib;

namespace RunnuR
{
    /// <summary>
    /// Shows a background texture for a fixed time or until A is pressed, then moves to the next
    /// state.
    /// </summary>
    public class SplashState : IGameState
    {
        int ticksToNextState;   //time in update ticks until the next state
        int ticksElapsed;       //number of ticks update has been called since activation
        bool active;            //true if this state is currently active

        private GameLoop.state next;
        private GameLoop.state type;
        private string ourTexture;
        private string ourMusic;

        //Constructor to control how long the state should be before changing,
        //and what the next state should be
        public SplashState(int seconds, string tex, GameLoop.state nextState, GameLoop.state type, string music)
        {
            // Converts seconds to update ticks, e.g. 3 seconds at 60 ticks per second gives 180.
            ticksToNextState = seconds * XNACS1Base.World.TicksInASecond;
            ticksElapsed = 0;
            active = false;
            ourTexture = tex;
            ourMusic = music;
            next = nextState;
            this.type = type;
        }

        //Inherited from IGameState. Used to progress to the next state
        public GameLoop.state update(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            //if inactive, activate the state
            if (!active)
            {
                // Activation happens on the first update, so the timer and texture reset on every
                // visit.
                XNACS1Base.World.SetBackgroundTexture(ourTexture);
                active = true;
                ticksElapsed = 0;
            }

            //If the input is pressed or time is up, progress to the next state
            if (input.ButtonAClicked() || (ticksElapsed >= ticksToNextState))
            {
                // Clearing active lets the same instance restart from zero when it is shown again.
                active = false;
                return next;
            }

            //otherwise increment ticks elapsed and return the same state type
            ticksElapsed++;

            // Returning its own state keeps this splash current.
            return type;

        }

    }
}
