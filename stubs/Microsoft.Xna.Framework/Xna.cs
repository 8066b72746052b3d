// Stand-in for the parts of Microsoft XNA Framework 4.0 that RunnuR calls (no served package has
// XNA for net48): vectors, colours, MathHelper.Clamp and the gamepad's button states.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public static readonly Vector2 Zero = new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// Scales this vector to length 1; a zero vector stays as it is.
        /// </summary>
        public void Normalize()
        {
            float length = Length();
            // Unlike XNA, whose Normalize turns a zero vector into NaN components, this length
            // check leaves a zero vector at zero.
            if (length > 0)
            {
                X /= length;
                Y /= length;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator *(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X * b.X, a.Y * b.Y);
        }

        public static Vector2 operator *(Vector2 a, float s)
        {
            return new Vector2(a.X * s, a.Y * s);
        }

        public static Vector2 operator *(float s, Vector2 a)
        {
            return a * s;
        }

        public static Vector2 operator /(Vector2 a, float s)
        {
            return new Vector2(a.X / s, a.Y / s);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + "}";
        }
    }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        private Color(int r, int g, int b, int a)
        {
            // These casts wrap a value outside 0 to 255, so 256 gives 0 and -1 gives 255, whereas
            // XNA's Color clamps it into that range.
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Aqua { get { return new Color(0, 255, 255); } }
        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
    }

    public static class MathHelper
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    // RunnuR imports this namespace; nothing of it is called.
    internal static class Namespace
    {
    }
}

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A;
        public ButtonState B;
        public ButtonState X;
        public ButtonState Back;
    }

    public struct GamePadDPad
    {
        public ButtonState Up;
        public ButtonState Down;
        public ButtonState Left;
        public ButtonState Right;
    }
}
