/*
 * Drives a player figure: it advances a four-frame sprite animation, keeps a color state and a
 * movement state, and applies gravity along its NormalDirection on each update. Because the
 * constructor normalizes the orientation, the sign of NormalDirection.Y decides which way counts
 * as up for the jump kick, gravity, the velocity clamps and the sprite row. jump puts the actor in
 * JUMPSTART with a kick, and the next update switches it to JUMPING. Nothing in update sets
 * RUNNING again; only spriteRunning or changeMoveState do. mirror and botMirror copy another
 * actor's position.
 */
using XNACS1Lib;              // for now, XNACS1Lib orginazation is simple
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Input;

namespace RunnuR
{
    public class Actor : XNACS1Rectangle   // Actor depends on XNACS1Rectangle functionality 
    {

        public enum colorState
        {
            BLACK = 0,
            WHITE = 1,
        }
        public enum moveState
        {
            RUNNING = 0,
            JUMPSTART = 1,
            JUMPING = 2,
        }

        public moveState mRunState;
        public colorState state;

        protected Vector2 jumpspeed;
        public Vector2 lastPosition;
        public bool alive;
        int timer;
        int stage;

       /// <summary>
       /// The body is 2 wide and 4 tall, and the sprite sheet is 4 by 4. changeColorState must run
       /// after NormalDirection is set, because it reads that sign to pick the frame row.
       /// </summary>
       public Actor(Vector2 startPos, Vector2 orientation, colorState startState)
            : base(startPos, 2, 4)
        {
            // set the direction of movement 
            orientation.Normalize();
            NormalDirection = orientation;
            // we'd like to the actor to remember its travel history
            ShouldTravel = true;            
            this.Velocity = new Vector2(0, 0);
            this.jumpspeed = new Vector2(0, 1.4f);
            this.lastPosition = Center;     // same as Position
            this.alive = true;
           
            this.SetTextureSpriteSheet("hero",4,4,0);
            this.UseSpriteSheet = true;

            timer = stage = 0;
            this.mRunState = moveState.RUNNING;
            changeColorState(startState);
        }

       public void update()
       {
           //basic animation
           timer++;
           // A frame changes every 5 ticks and stage cycles 0, 1, 2, 3, matching the four columns
           // of the sheet.
           if (timer >= 5)
           {
               stage++;
               if (stage > 3) stage = 0;
               timer = 0;
           }

           CurrentSpriteSheetFrameX = stage;

           //search for falling
           if (VelocityY != 0 &&  mRunState != moveState.JUMPING)
               spriteJumping();

           // While A is held and the actor moves along its normal, each tick adds 0.1 × 1.4 = 0.14
           // in that direction, so a longer hold gives a higher jump. The vertical speed is capped
           // at ±20.
           if (XNACS1Base.GamePad.Buttons.A.Equals(Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
               VelocityY*Math.Sign(NormalDirection.Y) > 0)
           {
               VelocityY = MathHelper.Clamp(
                       VelocityY + jumpspeed.Y * 0.1f * Math.Sign(NormalDirection.Y),
                       -20, 20);
           }

           //HANDLE JUMPING
           switch (mRunState)
           {
               case moveState.JUMPSTART:
                   spriteJumping();
                   break;
               case moveState.JUMPING:
                   // Gravity pulls against the normal in both JUMPING and RUNNING. A JUMPSTART
                   // tick only reaches its case when VelocityY is 0, because any nonzero vertical
                   // speed has already switched the state to JUMPING above.
                   this.Velocity += WorldPhysics.GRAVITY * -1 * NormalDirection;
                   break;
               case moveState.RUNNING:
                   this.Velocity += WorldPhysics.GRAVITY * -1 * NormalDirection;
                    break;
           }

           // Speed toward the ground is capped at 1.4, the same size as the jump kick, while speed
           // away from it may reach 20. For example, with the normal pointing up, VelocityY never
           // drops below -1.4.
           if (NormalDirection.Y > 0)
           {
               VelocityY = MathHelper.Clamp(VelocityY, -1.4f, 20);
           }
           else
           {
               VelocityY = MathHelper.Clamp(VelocityY, -20, 1.4f);
           }
       }

        // change color
        public void switchState()
        {
            switch(state)
            {
                case colorState.BLACK:
                        changeColorState(colorState.WHITE);
                        break;
                case colorState.WHITE:
                    changeColorState(colorState.BLACK);
                    break;
            }
        }

        public void changeColorState(colorState newState)
        {
            // change vertical y value of the sprite
            switch (newState)
            {
                case colorState.BLACK:
                    // Rows come from the normal's sign. With the normal up, BLACK uses row 1 and
                    // WHITE row 0. With it down, BLACK uses row 3 and WHITE row 2.
                    CurrentSpriteSheetFrameY =  2 -Math.Sign(NormalDirection.Y);
                    this.state = colorState.BLACK;

                    Color = Color.Black;
                    break;

                case colorState.WHITE:
                    CurrentSpriteSheetFrameY = 1 - Math.Sign(NormalDirection.Y);
                    this.state = colorState.WHITE;

                    Color = Color.White;
                    break;
            }
        }

        public void changeMoveState(moveState newState)
        {
            this.mRunState = newState;
        }

        public void mirror(Actor other)
        {
            this.CenterX = other.CenterX;
        }

        public void botMirror(Actor other)
        {
            this.CenterX = other.CenterX;
            // Reflects the other actor's height through Y = 0.
            this.CenterY = -1 * other.CenterY;
        }


        public void jump()
        {
            if (mRunState == moveState.RUNNING)
            {
                // A jump is only possible from RUNNING. jumpspeed has X = 0, so the component-wise
                // product leaves horizontal speed alone and adds 1.4 times the sign of the normal
                // to VelocityY. The center is also nudged 5 × K_SMALL_VALUE along the normal.
                this.Velocity += jumpspeed * NormalDirection;
                this.Center +=  WorldPhysics.K_SMALL_VALUE*5 * NormalDirection;
                mRunState = moveState.JUMPSTART;
            }
        }

        public void spriteRunning()
        {
            mRunState = moveState.RUNNING;
        }
        public void spriteJumping()
        {
            mRunState = moveState.JUMPING;
        }


    }

}
