// Stand-in for XNACS1Lib's gamepad, read from the keyboard: the arrow keys are the D-pad, the keys
// A, B and X are those buttons and Escape is Back.
using System.Collections.Generic;
using Keys = System.Windows.Forms.Keys;
using Microsoft.Xna.Framework.Input;

namespace XNACS1Lib.XNACS1Lib.GamePadSupport
{
    public class GamePadStruct
    {
        public GamePadButtons Buttons;
        public GamePadDPad Dpad;
        private GamePadButtons lastButtons;

        /// <summary>
        /// Takes the keys held on this tick; the buttons held until now become the last tick's.
        /// </summary>
        internal void Update(ICollection<Keys> keysDown)
        {
            lastButtons = Buttons;
            Buttons.A = StateOf(keysDown, Keys.A);
            Buttons.B = StateOf(keysDown, Keys.B);
            Buttons.X = StateOf(keysDown, Keys.X);
            Buttons.Back = StateOf(keysDown, Keys.Escape);
            Dpad.Up = StateOf(keysDown, Keys.Up);
            Dpad.Down = StateOf(keysDown, Keys.Down);
            Dpad.Left = StateOf(keysDown, Keys.Left);
            Dpad.Right = StateOf(keysDown, Keys.Right);
        }

        private static ButtonState StateOf(ICollection<Keys> keysDown, Keys key)
        {
            return keysDown.Contains(key) ? ButtonState.Pressed : ButtonState.Released;
        }

        /// <summary>
        /// Clicked: pressed on this tick and not on the last one.
        /// </summary>
        private static bool Clicked(ButtonState now, ButtonState last)
        {
            return now == ButtonState.Pressed && last == ButtonState.Released;
        }

        public bool ButtonAClicked()
        {
            return Clicked(Buttons.A, lastButtons.A);
        }

        public bool ButtonBClicked()
        {
            return Clicked(Buttons.B, lastButtons.B);
        }

        public bool ButtonXClicked()
        {
            return Clicked(Buttons.X, lastButtons.X);
        }

        public bool ButtonBackClicked()
        {
            return Clicked(Buttons.Back, lastButtons.Back);
        }
    }
}
