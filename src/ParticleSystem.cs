/*
 * Owns a list of explosion particles, spawns them in bursts and drops each one once its Update
 * reports that it has died. Particles either get random velocities in a square range, or unit
 * directions inside a cone around a given direction.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RunnuR
{
    public class ParticleSystem
    {
        private List<ExplosionParticle> mAllParticles;
        
        public ParticleSystem()
        {
            mAllParticles = new List<ExplosionParticle>();
        }
        
        public void Update()
        {
            // The loop walks backwards so that RemoveAt does not shift particles that have not
            // been visited yet.
            for (int i = mAllParticles.Count - 1; i >= 0; i--)
            {
                ExplosionParticle p = mAllParticles[i];
                if (p.Update())
                {
                    mAllParticles.RemoveAt(i);
                }
            }
        }
        
        public void CreateParticles(Vector2 pos, int n)
        {
            Vector2 vel = new Vector2();
            for (int i = 0; i < n; i++)
            {
                // Each component lies between -0.5 and 0.5, so directions are spread over a square
                // rather than a circle.
                vel.X = XNACS1Lib.XNACS1Base.RandomFloat(-0.5f, 0.5f);
                vel.Y = XNACS1Lib.XNACS1Base.RandomFloat(-0.5f, 0.5f);
                ExplosionParticle p = new ExplosionParticle(pos, vel, XNACS1Lib.XNACS1Base.RandomFloat(0.5f, 1.5f));
                mAllParticles.Add(p);
            }
        }
        
        public void CreateParticles(Vector2 pos, Vector2 dir, float spread, int n)
        {
            dir.Normalize();
            // left is dir turned a quarter turn, used as the sideways axis of the cone.
            Vector2 left = new Vector2(dir.Y, -dir.X);
            Vector2 vel = new Vector2();
            // spread is taken as the half-angle in degrees. For example, with spread 30, tan ≈
            // 0.577, so a forward share of 0.5 allows a sideways offset of up to ±0.289.
            double halfAngle = spread * Math.PI /180.0;
            float tanHalfAngle = (float)Math.Tan(halfAngle);
            for (int i = 0; i < n; i++)
            {
                float forward = XNACS1Lib.XNACS1Base.RandomFloat();
                float halfDist = tanHalfAngle * forward;
                float leftDist = XNACS1Lib.XNACS1Base.RandomFloat(-halfDist, halfDist);
                // The forward share scales the sideways range too, so every direction stays
                // inside the cone before normalizing to unit length.
                vel = leftDist * left + forward * dir;
                vel.Normalize();
                ExplosionParticle p = new ExplosionParticle(pos, vel, XNACS1Lib.XNACS1Base.RandomFloat(0.5f, 1.5f));
                mAllParticles.Add(p);
            }
        }
    }
}
