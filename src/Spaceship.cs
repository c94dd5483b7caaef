/*
 * Player ship state: the Energy and Shields setters enforce ranges and apply shield damage
 * reduction. A list of weapons with a wrapping index feeds Fire, which throttles shots by
 * comparing NextFire with the caller's time.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

[assembly: System.Reflection.AssemblyVersion("1.0.*")]

namespace Frameworkv3
{
	public class Spaceship : GameObject
	{
		float energy; 
		float speed;
		float shields;
		int score;
		float nextfire = 0.0f; 

		int currentweapon = 0; 
		ArrayList weapons = new ArrayList();

		public float Speed
		{
			get { return speed; }
			set { speed = value; }
		}
		public float PSize
		{
			set { Scale = value; }
		}
		
		public float NextFire
		{
			get { return nextfire; }
			set { nextfire = value; }
		}

		public int Score
		{
			get { return score; }
			set { score = value; }
		}

		public int WeaponCount
		{
			get { return weapons.Count; }
		}

		public float Shields
		{
			get { return shields; }
			set 
			{
				shields = value;
				// Clamped to the range 0 to 1, since Energy uses it as a damage fraction.
				if (shields < 0.0f)
					shields = 0.0f;

				if (shields > 1.0f)
					shields = 1.0f;
			}
		}

		public float Energy
		{
			get { return energy; }
			set
			{
				// A drop in energy counts as damage: it is scaled by (1 - Shields) and wears
				// shields down by 0.02. Example: energy 100, Shields 0.5, set to 80 gives -10, so
				// energy becomes 90 and Shields 0.48.
				float damage = value - energy;
				if (damage < 0.0f)
				{
					damage *= (1.0f - Shields);
					Shields = Shields - 0.02f;
				}


				energy += damage;

				// Destroyed?
				if (energy <= 0.0f)
				{
					Destroyed = true;
					energy = 0.0f;
				}
				// Gains are capped at 100, e.g. 90 plus a 20 pickup stores 100.
				if (energy > 100.0f)
					energy = 100.0f;
			}
		}

		public Spaceship(float energy, float speed, float shields, int score)
		{
			this.energy = energy;
			this.speed = speed;
			this.shields = shields;
			this.score = score;
		}



		public Weapon CurrentWeapon
		{
			get { return (Weapon)weapons[currentweapon]; }
		}

		public void NextWeapon()
		{
			currentweapon++;
			// Wraps past the last weapon back to index 0.
			if (currentweapon >= weapons.Count)
				currentweapon = 0;
		}

		public void PreviousWeapon()
		{
			currentweapon--;
			if (currentweapon < 0)
				currentweapon = weapons.Count-1;
		}

		public void AddWeapon(Weapon weapon)
		{
			weapons.Add(weapon); 
		}

		/// <summary>
		/// Drops every weapon. Clones made before keep the list they shared with this ship.
		/// </summary>
		public void ClearWeapons()
		{
			weapons = new ArrayList();
			currentweapon = 0;
		}
		
		// Fire projectiles!
		public Projectile[] Fire(float time)
		{
			if (weapons.Count == 0)
				return null; 

			// Shots are throttled: at time 2.0 with Delay 0.25 the next shot is allowed from 2.25.
			if (time >= NextFire)
			{
				Weapon weapon = CurrentWeapon;
				NextFire = time + weapon.Delay;
				return weapon.Fire(this);
			}	
			
			return null;
		}
	}
}
