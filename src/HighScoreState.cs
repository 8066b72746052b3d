/*
 * Shows a local and an online score list side by side until A, B or Back is pressed, then hands
 * control back to the menu. update runs a three-step cycle. INITIALIZING places the two label
 * rectangles, starts an asynchronous score request and shows a spinner. RUNNING fills the local
 * list once and then polls the service client each tick. DEINITIALIZING hides everything, drops
 * the client and returns to INITIALIZING, so the next visit starts afresh.
 */
using System;
using System.Linq;
using XNACS1Lib;
using Microsoft.Xna.Framework;
using RunnuR.Widgets;

namespace RunnuR
{
    public class HighScoreState : IGameState
    {
        private const float kScoreWidth = 50f;
        private enum state
        {
            INITIALIZING,
            RUNNING,
            DEINITIALIZING
        }
        /// <summary>
        /// Defaults to INITIALIZING, the first enum value, so the first update runs Initialize.
        /// </summary>
        private state currentState;
        private XNACS1Rectangle _scoreListRect;
        private XNACS1Rectangle _globalScoreRect;

        private IAsyncResult _reqState;
        private RunnuR.HighScore.RunnuRScoreServiceClient _serviceClient;
        private Spinner _spinner;
        private string _scores;
        private bool _renderedScores;


        public HighScoreState()
        {
            RunnuR.HighScore.HighScore.Read();
            // These rectangles are transparent and only carry labels. They stay out of the draw
            // set until Initialize adds them.
            this._scoreListRect = new XNACS1Rectangle(Vector2.Zero, kScoreWidth, kScoreWidth) { Color = Color.Transparent };
            this._scoreListRect.RemoveFromAutoDrawSet();
            this._globalScoreRect = new XNACS1Rectangle(Vector2.Zero, kScoreWidth, kScoreWidth) { Color = Color.Transparent };
            this._globalScoreRect.RemoveFromAutoDrawSet();
        }

        #region IGameState Members

        /// <summary>
        /// Returns HIGHSCORE while the screen stays, and MENU on the single tick that tears it
        /// down.
        /// </summary>
        public GameLoop.state update(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            switch (currentState)
            {
                case state.INITIALIZING:
                    this.Initialize();
                    return GameLoop.state.HIGHSCORE;
                case state.RUNNING:
                    this.Run(input);
                    return GameLoop.state.HIGHSCORE;
                case state.DEINITIALIZING:
                    this._scoreListRect.RemoveFromAutoDrawSet();
                    this._globalScoreRect.RemoveFromAutoDrawSet();
                    this._renderedScores = false;
                    this._serviceClient = null;
                    if (this._spinner != null)
                    {
                        RemoveSpinner();
                    }
                    currentState = state.INITIALIZING;
                    return GameLoop.state.MENU;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        /// <summary>
        /// Repeated calls do nothing. Nulling the field also stops Run from updating a removed
        /// spinner.
        /// </summary>
        private void RemoveSpinner()
        {
            if (this._spinner == null)
            {
                return;
            }

            this._spinner.Remove();
            this._spinner = null;
        }
        private void Initialize()
        {
            this.currentState = state.RUNNING;
            this._renderedScores = false;
            this._scoreListRect.AddToAutoDrawSet();
            this._globalScoreRect.AddToAutoDrawSet();
            // Three equal gaps share the width left over by two columns of kScoreWidth. For
            // example, with X running from 0 to 200, each gap is (200 - 100) / 3 ≈ 33.3. The local
            // list is then centered at 58.3 and the online list at 141.7.
            float columnWidth = (XNACS1Base.World.WorldMax.X - XNACS1Base.World.WorldMin.X - kScoreWidth * 2) / 3f;
            this._scoreListRect.CenterX = columnWidth + 25f;
            this._globalScoreRect.CenterX = 2 * columnWidth + 75f;
            this._globalScoreRect.CenterY = _scoreListRect.CenterY = (XNACS1Base.World.WorldMax.Y + XNACS1Base.World.WorldMin.Y) / 2;

            this._serviceClient = RunnuR.HighScore.RunnuRScoreServiceClient.Create();
            // ScoreCallback is passed as the completion callback, and the returned handle is kept
            // in _reqState.
            this._reqState = this._serviceClient.BeginGet(this._serviceClient.ScoreCallback, null);

            _spinner = new Spinner(this._globalScoreRect.Center);
            // When the request finished during BeginGet, the spinner goes at once and the callback
            // is invoked here directly.
            if (_reqState.CompletedSynchronously)
            {
                RemoveSpinner();
                this._serviceClient.ScoreCallback(_reqState);
            }
        }

        private void Run(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {

            // Any of these buttons schedules teardown for the next tick. The return also skips all
            // drawing work for this tick.
            if (input.ButtonAClicked() || input.ButtonBClicked() || input.ButtonBackClicked())
            {
                this.currentState = state.DEINITIALIZING;
                return;
            }

            // The local list is built only once per visit, because _renderedScores stays true
            // until teardown.
            if (!this._renderedScores)
            {
                this._renderedScores = true;
                var scoreList = RunnuR.HighScore.HighScore.Instance.GetScores();
                _scores = "LOCAL SCOREBOARD\n";
                while (scoreList.MoveNext())
                {
                    _scores += string.Format("{0}\n", scoreList.Current);
                }

                _scoreListRect.Label = _scores;
            }

            // When scores are ready, the label is built once and Scores is nulled, so later ticks
            // skip this branch. After that, with the spinner gone, nothing else runs. Entries
            // whose You flag is set get a trailing " <".
            if (_serviceClient.ScoresReady ==
                RunnuR.HighScore.RunnuRScoreServiceClient.ReadyState.Ready
                && _serviceClient.Scores != null)
            {
                RemoveSpinner();
                this._globalScoreRect.Label =
                _serviceClient.Scores.Aggregate("ONLINE SCOREBOARD\n", (current, s) =>
                    current + string.Format("{0}{1}\n", s, s.You ? " <" : ""));
                _serviceClient.Scores = null;
            }
            else if (_serviceClient.ScoresReady ==
                RunnuR.HighScore.RunnuRScoreServiceClient.ReadyState.Error)
            {
                RemoveSpinner();
                // The error text replaces the online label, and nothing retries the request.
                this._globalScoreRect.Label = "Problem retrieving scores";
            }
            else if (this._spinner != null)
            {
                this._spinner.Update();
            }

        }

    }
}
