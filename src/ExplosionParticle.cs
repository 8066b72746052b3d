using Microsoft.Xna.Framework;
using XNACS1Lib;

namespace RunnuR
{
    /// <summary>
    /// Black or white square that speeds up and shrinks to nothing over a random lifespan of 2 to 5
    /// seconds.
    /// </summary>
    public class ExplosionParticle : XNACS1Rectangle
    {
        private int mTimeLeft;
        private float mDeltaRadius;
        private float mAcceleration;

        public ExplosionParticle(Vector2 center, Vector2 velocity, float width)
            : base (center, width, width)
        {
            this.Velocity = velocity;
            int colorChooser = XNACS1Base.RandomInt(0, 2);
            this.Color = (colorChooser == 0) ? Color.White : Color.Black;

            this.ShouldTravel = true;
            mAcceleration = XNACS1Base.RandomFloat(0.05f, 0.1f);
            Speed = XNACS1Base.RandomFloat(0.1f, 0.5f);
            // Lifespan in ticks; the shrink per tick is width divided by it, so the size reaches
            // about zero when time runs out.
            float lifeSpan = XNACS1Base.RandomFloat(2.0f, 5.0f) * XNACS1Base.World.TicksInASecond;
            mTimeLeft = (int)lifeSpan;
            mDeltaRadius = width / lifeSpan;
        }
        public bool Update()
        {
            // decrease the size of the particle gradually in each update
            // based on the width of the particle and life span
            this.Width -= mDeltaRadius;
            this.Height -= mDeltaRadius;
            --mTimeLeft; // decrease the life span
            Speed += mAcceleration;  // accelerate
            if (HasDied())
            {
                // make sure this particle is removed from automatic draw, update is managed elsewhere
                this.RemoveFromAutoDrawSet();
            }
            // True once the timer goes below zero; ParticleSystem then removes it from its list.
            return HasDied();    // simple signal to the engine that this object should be removed
        }
        public bool HasDied()
        {
            return (mTimeLeft < 0);
        }
    }
}
