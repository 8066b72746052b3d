/*
 * A loading indicator made of five squares stacked on one center, alternating black and white,
 * each turned by its own step per Update. Every square after the first is resized from the angle
 * between it and the square below, so the stack shrinks and grows as the squares drift in and out
 * of line. Remove takes all five out of the draw set, and the finalizer calls it too.
 */
using XNACS1Lib;
using Microsoft.Xna.Framework;
using System;

namespace RunnuR.Widgets
{
    class Spinner
    {
        private XNACS1Rectangle _blackSquare;
        private const float kSquareSize = 2.5f;
        private const float kWhiteRotation = 2.4f;
        private const float kBlackRotation = -2.0f;
        private XNACS1Rectangle _whiteSquare;
        private XNACS1Rectangle _blackSquare2;
        private XNACS1Rectangle _whiteSquare2;
        private XNACS1Rectangle _blackSquare3;

        public Spinner(Vector2 center)
        {
            this._blackSquare = new XNACS1Rectangle(center, kSquareSize, kSquareSize) {Color = Color.Black};
            this._whiteSquare = new XNACS1Rectangle(center, kSquareSize, kSquareSize) { Color = Color.White };
            this._blackSquare2 = new XNACS1Rectangle(center, kSquareSize, kSquareSize) { Color = Color.Black };
            this._whiteSquare2 = new XNACS1Rectangle(center, kSquareSize, kSquareSize) { Color = Color.White };
            this._blackSquare3 = new XNACS1Rectangle(center, kSquareSize, kSquareSize) { Color = Color.Black };
        }

        ~Spinner()
        {
            this.Remove();
        }

        public void Remove()
        {
            this._blackSquare.RemoveFromAutoDrawSet();
            this._whiteSquare.RemoveFromAutoDrawSet();
            this._blackSquare2.RemoveFromAutoDrawSet();
            this._whiteSquare2.RemoveFromAutoDrawSet();
            this._blackSquare3.RemoveFromAutoDrawSet();
        }

        public void Update()
        {
            // Black turns -2.0 and white +2.4 per tick, so the angle between them grows by 4.4
            // degrees each tick.
            this._blackSquare.RotateAngle += kBlackRotation;
            this._whiteSquare.RotateAngle += kWhiteRotation;
            this._blackSquare2.RotateAngle += -1.6f;
            this._whiteSquare2.RotateAngle += 1.44f;
            this._blackSquare3.RotateAngle += -0.8f;

            // fixed size with modifications
            var dif1 = _blackSquare.RotateAngle - _whiteSquare.RotateAngle;
            // The angle difference is taken modulo 90, and its distance from 45 sets a cosine
            // factor between about 0.707 and 1. For example, aligned squares give cos(0) = 1, so
            // the width is 2.25. A 45-degree difference gives cos(π/4) ≈ 0.707, so the width is
            // about 1.59.
            var w1 = 2.25 * Math.Cos(Math.Abs(45 - (dif1 - Math.Floor(dif1/ 90) * 90))*Math.PI/180-Math.PI/4);
            _whiteSquare.Width = _whiteSquare.Height = (float)w1;

            // decreasing size
            var dif2 = _whiteSquare.RotateAngle - _blackSquare2.RotateAngle;
            // Each further square is at most 0.9 times the one below it, scaled again by the
            // cosine of its own angle difference, so the sizes keep shrinking up the stack.
            var w2 =w1 * 0.9 * Math.Cos(Math.Abs(45 - (dif2 - Math.Floor(dif2 / 90) * 90))*Math.PI / 180 - Math.PI / 4);
            _blackSquare2.Width = _blackSquare2.Height = (float)w2;

            var dif3 = _blackSquare2.RotateAngle - _whiteSquare2.RotateAngle;
            var w3 = w2 * 0.9 * Math.Cos(Math.Abs(45 - (dif3 - Math.Floor(dif3 / 90) * 90)) * Math.PI / 180 - Math.PI / 4);
            _whiteSquare2.Width = _whiteSquare2.Height = (float)w3;

            var dif4 = _whiteSquare2.RotateAngle - _blackSquare3.RotateAngle;
            var w4 = w3 * 0.9 * Math.Cos(Math.Abs(45 - (dif4 - Math.Floor(dif4 / 90) * 90)) * Math.PI / 180 - Math.PI / 4);
            _blackSquare3.Width = _blackSquare3.Height = (float)w4;
        }
    }
}
