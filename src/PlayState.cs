/*
 * Runs one play session as a per-frame state machine and hands control back to the game loop
 * through the value update returns. INITIALIZING builds the scrolling layers and the hero, and
 * RUNNING advances them and the score. A death moves through DYING (an explosion countdown) and
 * DEINITIALIZING (teardown), then to NAME_ENTRY if the score qualifies for the local table. DEAD
 * then shows the scoreboard until A restarts the run or B returns to the menu. Score and speed
 * live in the shared vars fields; an accepted name goes into HighScore.Instance and is also sent
 * to the remote score service. The UI rectangles are built once in the constructor and shown or
 * hidden as the state changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XNACS1Lib;
using XNACS1Lib.XNACS1Lib;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RunnuR.HighScore;

namespace RunnuR
{
    class PlayState : IGameState
    {
        /// <summary>
        /// Internal phases of a session; update maps every one of them to PLAYING except
        /// RETURN_TO_MENU.
        /// </summary>
        enum state
        {
            INITIALIZING,
            RUNNING,
            DEINITIALIZING,
            DYING,
            DEAD,
            RETURN_TO_MENU,
            NAME_ENTRY
        }

        /// <summary>
        /// Read once when the class is first used, so it reflects the world size at that moment.
        /// </summary>
        public static readonly Vector2 WORLD_SIZE = XNACS1Base.World.WorldDimension;
        /// <summary>
        /// The lower-left corner makes the world span from -Y/2 + 3 up to Y/2 + 3, so y = 0 lies 3
        /// units below the vertical middle.
        /// </summary>
        public static readonly Vector2 WORLD_LLC = new Vector2(0, -WORLD_SIZE.Y / 2 + 3);
        public static readonly Vector2 PLAYER_OFFSET = new Vector2(0, 5);
        public static readonly Vector2 PLAYER_START = new Vector2(20, 10);

        /// <summary>
        /// Three seconds' worth of frames for the explosion before teardown.
        /// </summary>
        public static readonly int DEATH_TIMER = 3 * XNACS1Base.World.TicksInASecond;

        private state currentState;

        private Hero player;



        private LayerSet level;

        // explosion
        private ParticleSystem mExplosion;

        private int deathCountdown;
        /// <summary>
        /// Frames during which A presses are ignored after name entry or the scoreboard opens, so a
        /// quick press does not skip the screen.
        /// </summary>
        private int buttonDelay;

        private const float kNameEntryLetterY = -10;
        /// <summary>
        /// Three one-letter boxes that form the initials; their labels are joined when the entry is
        /// accepted.
        /// </summary>
        private List<XNACS1Rectangle> initials = new List<XNACS1Rectangle>();

        /// <summary>
        /// Keeps the background music from restarting on every new run.
        /// </summary>
        private bool started = false;

        private XNACS1Rectangle finalScoreTextbox;

        private int selectedInitial;
        /// <summary>
        /// Frames left before a held d-pad acts again in name entry; 0 means the next press acts at
        /// once.
        /// </summary>
        private int pressDelay;

        /// <summary>
        /// Entry returned by the local table for the name just accepted. The scoreboard highlights
        /// it and then clears it.
        /// </summary>
        private HighScore.HighScore.ScoreEntry? latestScore;

        public PlayState()
        {
            currentState = state.INITIALIZING;
            mExplosion = new ParticleSystem();
            // Speed 1 is also the floor that dying enforces.
            vars.speed = 1;
            // The UI objects are built once here and reused across runs.
            NameEntryConstruct();
            DeathScoreBoardConstruct();
            started = false;
        }

        public GameLoop.state update(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            // Every phase keeps the game loop in PLAYING except RETURN_TO_MENU. That case also
            // rewinds to INITIALIZING, so the next visit starts a fresh run.
            GameLoop.state retVal = GameLoop.state.PLAYING;
            switch (currentState)
            {
                case state.INITIALIZING:
                    initialize();
                    break;
                case state.RUNNING:
                    run(input);
                    break;
                case state.DEINITIALIZING:
                    deinitialize();
                    break;
                case state.RETURN_TO_MENU:
                    currentState = state.INITIALIZING;
                    retVal = GameLoop.state.MENU;
                    break;
                case state.DYING:
                    dying();
                    break;
                case state.NAME_ENTRY:
                    UpdateNameEntry(input);
                    break;
                case state.DEAD:
                    dead();
                    break;
                default:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Entry hooks for NAME_ENTRY and DEAD. Code that assigns currentState directly skips these
        /// hooks, and it only does so for states that have no hook.
        /// </summary>
        private void changeState(state newState)
        {
            switch( newState )
            {
                case state.NAME_ENTRY:
                    InitializeNameEntry();
                    break;

                case state.DEAD:
                    ShowDeathScoreBoard();
                    break;

                case state.DYING:
                    break;

            }
            currentState = newState;
        }

        private void initialize()
        {
            if (!started)
            {
                XNACS1Base.PlayBackgroundAudio("BGM", 1f);
                started = true;
            }
            // Clears leftover name-entry and scoreboard rows when a new run starts straight from
            // the scoreboard.
            HideNameEntry();
            HideDeathScoreBoard();
            XNACS1Base.World.SetWorldCoordinate(WORLD_LLC, WORLD_SIZE.X);
            XNACS1Base.World.SetBackgroundTexture("background");
            vars.score = 0;

            // Rearms the explosion countdown for this run's death.
            deathCountdown = DEATH_TIMER;

            #region spriteinit
            //initializes all the sprites

            //skybox_day
            spriteSetting skybox_day = new spriteSetting();
            skybox_day.cols = 3;
            skybox_day.rows = 1;
            skybox_day.padding = 0;
            skybox_day.textureName = "skybox_day";

            //skybox_night
            spriteSetting skybox_night = new spriteSetting();
            skybox_night.cols = 3;
            skybox_night.rows = 1;
            skybox_night.padding = 0;
            skybox_night.textureName = "skybox_night";

            //trees_day
            spriteSetting trees_day = new spriteSetting();
            trees_day.cols = 1; trees_day.rows = 1; trees_day.padding = 0;
            trees_day.textureName = "trees_day";

            //trees_night
            spriteSetting trees_night = new spriteSetting();
            trees_night.cols = 1; trees_night.rows = 1; trees_night.padding = 0;
            trees_night.textureName = "trees_night";

            //tiles
            spriteSetting tiles = new spriteSetting();
            tiles.cols = 8; tiles.rows = 8; tiles.padding = 0;
            tiles.textureName = "tiles";
            #endregion

            //initializing the background backdrop
            TileStamp[][] fromLeftToRight = new TileStamp[(int)(2 * skybox_day.cols * PlayState.WORLD_SIZE.X / PlayState.WORLD_SIZE.Y + 1)][];
            // Each sky tile is Y/(2*cols) wide, so covering the world width takes 2*cols*X/Y tiles
            // plus one spare. For example, a 100 by 50 world gives (int)(12 + 1) = 13 columns of
            // one tile each.
            for (int i = 0; i < fromLeftToRight.Length; i++)
            {
                fromLeftToRight[i] = new TileStamp[1];
            }
            for (int i = 0; i < fromLeftToRight.Length; i++)
            {
                for (int j = 0; j < fromLeftToRight[i].Length; j++)
                {
                    fromLeftToRight[i][j].type = Tile.type.BACKGROUND;
                    fromLeftToRight[i][j].sprite = new Vector2(0, 0);
                }
            }
            // Only the last column uses sprite (2,0); all the others use (0,0).
            fromLeftToRight[fromLeftToRight.Length - 1][0].sprite = new Vector2(2, 0);
            // The tree layers repeat a single 42 by 21 tile.
            TileStamp[][] treeRow = new TileStamp[1][];
            treeRow[0] = new TileStamp[1];
            treeRow[0][0].type = Tile.type.BACKGROUND;
            treeRow[0][0].sprite =new Vector2(0, 0);

            level = new LayerSet();
            // The day sky fills the upper half, starting at the world's vertical middle, and the
            // night sky fills the lower half from the corner. Both skies pass 0.1 and share one
            // grid, where the trees pass 0.5 and the tiles pass vars.speed.
            level.addLayer(new RepeatingLayer(new Vector2(WORLD_SIZE.Y / (2 * skybox_day.cols), WORLD_SIZE.Y / 2), new Vector2(WORLD_SIZE.X, WORLD_SIZE.Y / 2), WORLD_LLC + new Vector2(0, WORLD_SIZE.Y / 2), Layer.type.NONCOLLIDABLE, 0.1f, skybox_day, fromLeftToRight));
            level.addLayer(new RepeatingLayer(new Vector2(WORLD_SIZE.Y / (2 * skybox_night.cols), WORLD_SIZE.Y / 2), new Vector2(WORLD_SIZE.X, WORLD_SIZE.Y / 2), WORLD_LLC, Layer.type.NONCOLLIDABLE, 0.1f, skybox_night, fromLeftToRight));

            level.addLayer(new RepeatingLayer(new Vector2(42, 21), new Vector2(WORLD_SIZE.X, 21), WORLD_LLC + new Vector2(0, WORLD_SIZE.Y / 2f - 2), Layer.type.NONCOLLIDABLE, 0.5f, trees_day, treeRow));
            level.addLayer(new RepeatingLayer(new Vector2(42, 21), new Vector2(WORLD_SIZE.X, 21), WORLD_LLC + new Vector2(0, WORLD_SIZE.Y / 2f - 22.5f), Layer.type.NONCOLLIDABLE, 0.5f, trees_night, treeRow));

            // The only collidable layer: random 3.5-unit tiles over the whole world, cut from the
            // 8 by 8 tile sheet.
            level.addLayer(new RandomLayer(new Vector2(3.5f, 3.5f), PlayState.WORLD_SIZE, PlayState.WORLD_LLC, Layer.type.COLLIDABLE, vars.speed, tiles));

            // The next frame runs the game. The hero is created after this, at its start position
            // with its offset.
            currentState = state.RUNNING;

            player = new Hero(PlayState.PLAYER_START, PlayState.PLAYER_OFFSET);
        }

        private void run(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            // Back leaves the run without the death explosion, and the rest of this frame still
            // runs.
            if (input.ButtonBackClicked())
            {
                currentState = state.DEINITIALIZING;
            }
            // The level is moved left each frame and is given the hero.
            level.update(new Vector2(-1, 0), player);
            if (!player.death)
            {
                // The score rises by the whole part of speed each frame, so it gains at least 1
                // while speed stays at 1 or more; at speed 1.9 it still adds 1.
                vars.score += (int)(vars.speed);
                XNACS1Base.EchoToTopStatus("Score: " + vars.score);
                player.update();
            }
            else
            {
                // Only the first frame of a death lands here, because the state becomes DYING.
                // Each particle count is a random fraction of 100 times the hero top's width,
                // truncated to an int.
                changeState( state.DYING );
                //create an explosion where the player top is
                mExplosion.CreateParticles(player.top.Center, (int)(XNACS1Base.RandomFloat() * player.top.Width * 100));

                //create an explosion where the player bottom is
                mExplosion.CreateParticles(player.bot.Center, (int)(XNACS1Base.RandomFloat() * player.top.Width * 100));
            }
        }

        private void deinitialize()
        {
            // The hero and the layers are released here; initialize builds new ones.
            player.deinitialize();
            player = null;
            level.clearLayers();

            // Half a second during which name entry ignores A.
            buttonDelay = (int)(0.5f * XNACS1Base.World.TicksInASecond);

            XNACS1Base.World.SetBackgroundTexture("Died");

            // Name entry is offered when the score reaches the table's minimum or the table still
            // has free slots; otherwise the scoreboard comes straight up.
            if (vars.score >= HighScore.HighScore.Instance.MinScore || HighScore.HighScore.Instance.ScoreList.Count < HighScore.HighScore.kNumEntries)
            {
                changeState(state.NAME_ENTRY);
            }
            else
            {
                changeState(state.DEAD);
            }
        }

        private void dying()
        {
            // The explosion plays for DEATH_TIMER frames, and then the countdown is rearmed.
            if (deathCountdown > 0)
            {
                --deathCountdown;
                mExplosion.Update();
            }
            else
            {
                deathCountdown = DEATH_TIMER;
                changeState(state.DEINITIALIZING);

                // Each death slows the game by 20%, but never below 1. For example, 1.5 becomes
                // 1.2, and 1.2 becomes 0.96, which is raised to 1.
                vars.speed *= 0.8f;
                if (vars.speed < 1)
                {
                    vars.speed = 1;
                }
            }
        }

        private void dead()
        {
            // The highlight animation keeps running even while the button delay blocks input.
            UpdateDeathScoreBoard();

            if (buttonDelay > 0)
            {
                --buttonDelay;
                return;
            }

            if (XNACS1Base.GamePad.ButtonAClicked())
            {
                // A restarts the run directly; initialize hides the scoreboard.
                currentState = state.INITIALIZING;
                return;
            }

            if (XNACS1Base.GamePad.ButtonBClicked())
            {
                // B resets speed and clears the death background before returning to the menu.
                vars.speed = 1f;
                HideDeathScoreBoard();
                XNACS1Base.World.SetBackgroundTexture(null);
                currentState = state.RETURN_TO_MENU;
            }
        }

        #region NameEntry
        private void NameEntryConstruct()
        {
            // kScoreLineWidth (50) also serves as the x position of the score line and of the
            // middle initial, so the initials sit at x = 48, 50 and 52.
            finalScoreTextbox = new XNACS1Rectangle(new Vector2(kScoreLineWidth, 0), 30, 2)
                {
                    Color = Color.Transparent,
                    Visible = false
                };

            for (int i = 0; i < 3; ++i)
            {
                initials.Add(new XNACS1Rectangle(Vector2.Zero, 2, 2));
            }

            initials[0].Center = new Vector2(48, kNameEntryLetterY);
            initials[1].Center = new Vector2(kScoreLineWidth, kNameEntryLetterY);
            initials[2].Center = new Vector2(52, kNameEntryLetterY);

            // The service client is created once and kept for later submissions.
            if (_serviceClient == null)
            {
                _serviceClient = RunnuRScoreServiceClient.Create();
            }

            // Everything starts hidden; name entry shows it when needed.
            HideNameEntry();
        }
        private void InitializeNameEntry()
        {
            // Every initial restarts at A, while the cursor stays where the previous entry left
            // it.
            foreach (XNACS1Rectangle i in initials)
            {
                i.Label = "A";
            }

            foreach (XNACS1Rectangle i in initials)
            {
                i.AddToAutoDrawSet();
            }
        }

        private void HideNameEntry()
        {
            foreach (XNACS1Rectangle i in initials)
            {
                i.RemoveFromAutoDrawSet();
            }
            finalScoreTextbox.RemoveFromAutoDrawSet();
        }

        private void UpdateNameEntry(XNACS1Lib.XNACS1Lib.GamePadSupport.GamePadStruct input)
        {
            // The score line is shown and relabeled on every frame of name entry.
            finalScoreTextbox.Visible = true;
            finalScoreTextbox.AddToAutoDrawSet();
            finalScoreTextbox.Label = string.Format("Final Score: {0}", vars.score);
            // A d-pad press acts only when the delay is 0. Holding any direction counts the delay
            // down, and releasing resets it to 0, so taps act on every press. Holding repeats
            // every 11 frames sideways and every 3 frames vertically.
            if (pressDelay == 0)
            {
                if (input.Dpad.Right == ButtonState.Pressed)
                {
                    // The cursor wraps over the three letters; adding 2 mod 3 steps back, so 0
                    // goes to 2.
                    selectedInitial = (selectedInitial + 1) % 3;
                    pressDelay = 10;
                }
                if (input.Dpad.Left == ButtonState.Pressed)
                {
                    selectedInitial = (selectedInitial + 2) % 3;
                    pressDelay = 10;
                }

                // The selected letter is read, nudged and written back, even when nothing is
                // pressed.
                char code = initials[selectedInitial].Label[0];
                if (input.Dpad.Up == ButtonState.Pressed)
                {
                    ++code;
                    pressDelay = 2;
                }
                if (input.Dpad.Down == ButtonState.Pressed)
                {
                    --code;
                    pressDelay = 2;
                }
                // Letters stay within printable ASCII, from space to tilde, and wrap at both ends:
                // one step up from ~ gives a space, and one step down from a space gives ~.
                if (code > '~')
                {
                    code = ' ';
                }
                if (code < ' ')
                {
                    code = '~';
                }
                initials[selectedInitial].Label = code.ToString();
            }
            else
            {
                if (input.Dpad.Left == ButtonState.Pressed ||
                    input.Dpad.Right == ButtonState.Pressed ||
                    input.Dpad.Up == ButtonState.Pressed ||
                    input.Dpad.Down == ButtonState.Pressed)
                {
                    --pressDelay;
                }
                else
                {
                    pressDelay = 0;
                }
            }
            // The selected box shows a red letter on aqua; the others show black on transparent.
            for (int i = 0; i < 3; ++i)
            {
                if (i == selectedInitial)
                {
                    initials[i].LabelColor = Color.Red;
                    initials[i].Color = Color.Aqua;
                }
                else
                {
                    initials[i].LabelColor = Color.Black;
                    initials[i].Color = Color.Transparent;
                }
            }

            // A is ignored for the half second set in deinitialize.
            if (buttonDelay > 0)
            {
                --buttonDelay;
                return;
            }

            if (input.ButtonAClicked())
            {
                AcceptNameEntry();
            }
        }

        private void AcceptNameEntry()
        {
            HideNameEntry();

            // A new half-second delay, so the scoreboard does not read A during its first half
            // second.
            buttonDelay = (int)(0.5f * XNACS1Base.World.TicksInASecond);

            // The initials are the three labels joined in order, so A, B and C give ABC.
            string initialsString = initials.Aggregate("", (current, i) => current + i.Label);

            HighScore.HighScore.ScoreEntry scoreEntry = new HighScore.HighScore.ScoreEntry(initialsString, vars.score);
            // The local table's returned entry is kept so ShowDeathScoreBoard can highlight it.
            latestScore = HighScore.HighScore.Instance.AddScore(scoreEntry);

            // Cleared before submitting, so it becomes true only when this submission's callback
            // runs. A call that finished synchronously also sets it straight away.
            _addedNetScore = false;

            _asyncResult = _serviceClient.BeginAdd(scoreEntry, AddNetScoreCallback, null);
            if (_asyncResult.CompletedSynchronously)
            {
                AddNetScoreCallback(_asyncResult);
            }

            changeState(state.DEAD);
        }

        /// <summary>
        /// Only records that the remote add has completed; the result is not read.
        /// </summary>
        private void AddNetScoreCallback(IAsyncResult ar)
        {
            _addedNetScore = true;
        }
        #endregion

        #region DeathScoreBoard
        /// <summary>
        /// Rows for the local table, plus one extra row for the player's score when it is not in
        /// the table.
        /// </summary>
        private List<XNACS1Rectangle> _sbRows = new List<XNACS1Rectangle>();
        private List<XNACS1Rectangle> _netsbRows = new List<XNACS1Rectangle>();
        private RunnuRScoreServiceClient _serviceClient;
        private IAsyncResult _asyncResult;
        private bool _addedNetScore;
        private int highlightRow;
        /// <summary>
        /// Current red and green level of the highlighted label, fading between 255 and
        /// kMinHighlightColor.
        /// </summary>
        private byte highlightColor;
        private bool highlightFade;
        private const float kScoreLineWidth = 50;
        /// <summary>
        /// Vertical spacing between scoreboard rows.
        /// </summary>
        private const float kScoreLineHeight = 2.5f;
        private const byte kMinHighlightColor = 125;
        private const int kHighlightColorStep = 5;
        /// <summary>
        /// Builds kNumEntries rows, then 20 rows for network scores, then the extra local row,
        /// which ends up last in _sbRows. All rows start transparent and out of the draw set.
        /// </summary>
        private void DeathScoreBoardConstruct()
        {
            for (int i = 0; i < HighScore.HighScore.kNumEntries; ++i)
            {
                var row = new XNACS1Rectangle(Vector2.Zero, kScoreLineWidth, 4 * kScoreLineHeight)
                {
                    Color = Color.Transparent,
                };
                row.RemoveFromAutoDrawSet();
                _sbRows.Add(row);
            }

            for (int i = 0; i < RunnuRScoreServiceClient.kNumNetEntries; ++i)
            {
                var row = new XNACS1Rectangle(Vector2.Zero, kScoreLineWidth, 4 * kScoreLineHeight)
                {
                    Color = Color.Transparent,
                };
                row.RemoveFromAutoDrawSet();
                _netsbRows.Add(row);
            }

            {
                var row = new XNACS1Rectangle(Vector2.Zero, kScoreLineWidth, 4 * kScoreLineHeight)
                {
                    Color = Color.Transparent,
                };
                row.RemoveFromAutoDrawSet();
                _sbRows.Add(row);
            }
        }

        private void ShowDeathScoreBoard()
        {
            // Rows are centred on the world's middle. The first row sits kNumEntries*2.5/2 above
            // it and each later row 2.5 lower, so with 10 entries the top row is 12.5 above
            // centre.
            Vector2 scoreBoardPos = (XNACS1Base.World.WorldMax + XNACS1Base.World.WorldMin) / 2;
            // After a fresh name entry only the table rows are shown; otherwise the extra row is
            // shown as well, to hold the player's own score.
            int numEntries = latestScore.HasValue ? HighScore.HighScore.kNumEntries : _sbRows.Count;
            scoreBoardPos.Y += kScoreLineHeight * HighScore.HighScore.kNumEntries / 2;
            Vector2 indent = new Vector2(0, kScoreLineHeight);

            for (int i = 0; i < numEntries; ++i)
            {
                _sbRows[i].AddToAutoDrawSet();
                _sbRows[i].Center = scoreBoardPos - indent * i;
                // Resetting to black here clears the previous highlight.
                _sbRows[i].LabelColor = Color.Black;
            }

            // -1 means no row is highlighted, which turns off the fade in UpdateDeathScoreBoard.
            highlightRow = -1;
            highlightColor = 255;
            highlightFade = true;
            int finalRow = 0;
            foreach (HighScore.HighScore.ScoreEntry scoreEntry in HighScore.HighScore.Instance.GetScores())
            {
                _sbRows[finalRow].Label = scoreEntry.ToString();
                // The remembered entry is compared for equality with each listed entry, and the
                // matching row's index becomes the highlight.
                if (latestScore != null && scoreEntry == latestScore)
                {
                    highlightRow = finalRow;

                }
                ++finalRow;
            }

            if (!latestScore.HasValue)
            {
                // finalRow now equals the number of listed scores, so this writes the row just
                // after them.
                _sbRows[finalRow].Label = "Your Score: " + vars.score;
            }
            // Cleared so a later run without name entry shows no highlight.
            latestScore = null;
        }

        private void HideDeathScoreBoard()
        {
            foreach (XNACS1Rectangle row in _sbRows)
            {
                row.RemoveFromAutoDrawSet();
            }
        }

        private void UpdateDeathScoreBoard()
        {
            // The level fades down from 255 in steps of 5 until it reaches 125, then climbs back.
            // The == 255 check works because 125 + 26*5 lands exactly on 255.
            if (highlightRow != -1)
            {
                if (highlightFade)
                {
                    highlightColor -= kHighlightColorStep;
                    if (highlightColor <= kMinHighlightColor)
                    {
                        highlightFade = false;
                    }
                }
                else
                {
                    highlightColor += kHighlightColorStep;
                    if (highlightColor == 255)
                    {
                        highlightFade = true;
                    }
                }
                // Equal red and green with no blue gives yellow, ranging from bright to dim.
                _sbRows[highlightRow].LabelColor = new Color(highlightColor, highlightColor, 0);
            }
        }
        #endregion
    }
}
