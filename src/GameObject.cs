/*
 * Adds velocity, acceleration, a destroyed flag and a rectangular hit box to a sprite. Collide
 * only compares the stored boxes, so CalculateBounding must run after Move or after any position
 * or scale change, or the test uses stale bounds.
 */
using System;

namespace Frameworkv3
{
	 public class GameObject : Sprite, ICloneable
	 {
	    bool destroyed = false; //to destroy objects
	    
	   
	    float vx, vy; //object speed
		  float ax, ay; //object acceleration
	    System.Drawing.Rectangle bounding; //for collision

	    public float VX
	    {
	      get { return vx; }
	      set { vx = value; }
	    }

	    public float VY
	    {
	      get { return vy; }
	      set { vy = value; }
	    }

	    public float AX
	    {
	      get { return ax; }
	      set { ax = value; }
	    }

	    public float AY
	    {
	      get { return ay; }
	      set { ay = value; }
	    }

	    public bool Destroyed
	    {
	      get { return destroyed; }
	      set { destroyed = value; }
	    }

	    public bool Collide(GameObject other)
	    {
		  return bounding.IntersectsWith(other.bounding);
	    }

	    public void CalculateBounding()
	    {
		  int w = (int)(Width*XScale);
		  int h = (int)(Height*YScale);
		  // The box is centred on X,Y: a Width of 64 with XScale 0.25 gives w 16, so an X of 100
		  // yields a left edge of 92.
		  bounding = new System.Drawing.Rectangle((int)X-w/2, (int)Y-h/2, w, h);
	    }

	    public void Move(float timedelta)
	    {
		  // Velocity is updated before position, so each step uses the new speed: VX 0, AX 10 and
		  // timedelta 0.5 give VX 5, then X moves by 2.5.
		  VX += AX * timedelta;
		  VY += AY * timedelta;
		  X += VX * timedelta;
		  Y += VY * timedelta;
	    }

	    public object Clone()
	    {
	      return this.MemberwiseClone();
	    }


	 }
}
