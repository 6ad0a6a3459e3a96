using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Brume
{
	/// <summary>
	/// Brume material.
	/// </summary>
	public class BrumeMaterial
	{
		/// <summary>
		/// Material name.
		/// </summary>
		string name;

		/// <summary>
		/// Brume.
		/// </summary>
		Brume brume;

		/// <summary>
		/// Ambient color.
		/// </summary>
		public Color Ambient;

		/// <summary>
		/// Diffuse color.
		/// </summary>
		public Color Diffuse;

		/// <summary>
		/// Specular color.
		/// </summary>
		public Color Specular;

		/// <summary>
		/// Emissive color.
		/// </summary>
		public Color Emissive;

		/// <summary>
		/// Specular power.
		/// </summary>
		public float Power;

		/// <summary>
		/// Name getter/setter.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Constructs a new BrumeMaterial instance.
		/// </summary>
		public BrumeMaterial()
		{
			brume = null;
			name = null;

			// Ambient and diffuse default to opaque mid-grey. Specular and emissive keep the
			// default Color, which has alpha 0, and Power stays 0.
			Ambient = Diffuse = Color.FromArgb(255, 128, 128, 128);
		}

		/// <summary>
		/// Constructs a new BrumeMaterial instance.
		/// </summary>
		/// <param name="brume">Brume.</param>
		/// <param name="name">Material name.</param>
		public BrumeMaterial(Brume brume, string name)
		{
			this.brume = brume;
			this.name = name;

			// This constructor requires a non-null brume because it registers the material under
			// its name.
			brume.Materials.Add(name, this);
			Ambient = Diffuse = Color.FromArgb(255, 128, 128, 128);
		}

		/// <summary>
		/// Sets the ambient reflection.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetAmbientReflection(Color color)
		{
			Ambient = color;
		}

		/// <summary>
		/// Sets the ambient reflection.
		/// </summary>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		public void SetAmbientReflection(byte r, byte g, byte b)
		{
			// Byte overloads build colors with alpha 255, which drops any transparency set
			// earlier. Call SetGlobalTransparency last.
			Ambient = Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Sets the diffuse reflection.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetDiffuseReflection(Color color)
		{
			Diffuse = color;
		}

		/// <summary>
		/// Sets the diffuse reflection.
		/// </summary>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		public void SetDiffuseReflection(byte r, byte g, byte b)
		{
			Diffuse = Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Sets the global reflection (sets both ambient and diffuse reflections).
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetGlobalReflection(Color color)
		{
			SetAmbientReflection(color);
			SetDiffuseReflection(color);
		}

		/// <summary>
		/// Sets the global reflection (sets both ambient and diffuse reflections).
		/// </summary>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		public void SetGlobalReflection(byte r, byte g, byte b)
		{
			SetAmbientReflection(r, g, b);
			SetDiffuseReflection(r, g, b);
		}

		/// <summary>
		/// Sets the emitted light.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetEmittedLight(Color color)
		{
			Emissive = color;
		}

		/// <summary>
		/// Sets the emitted light.
		/// </summary>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		public void SetEmittedLight(byte r, byte g, byte b)
		{
			Emissive = Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Sets the specular reflection.
		/// </summary>
		/// <param name="color">Color.</param>
		/// <param name="power">Power.</param>
		public void SetSpecularReflection(Color color, float power)
		{
			Specular = color;
			Power = power;
		}

		/// <summary>
		/// Sets the specular reflection.
		/// </summary>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		/// <param name="power">Power.</param>
		public void SetSpecularReflection(byte r, byte g, byte b, float power)
		{
			Specular = Color.FromArgb(r, g, b);
			Power = power;
		}

		/// <summary>
		/// Sets the global transparency.
		/// </summary>
		/// <param name="a">Alpha value.</param>
		public void SetGlobalTransparency(byte a)
		{
			// Only alpha is replaced, and the RGB of all four colors is kept.
			Ambient = Color.FromArgb(a, Ambient);
			Diffuse = Color.FromArgb(a, Diffuse);
			Emissive = Color.FromArgb(a, Emissive);
			Specular = Color.FromArgb(a, Specular);
		}

		#region Operator

		/// <summary>
		/// Sema mode.
		/// Materials are considered the same only if all colors right are equal to
		/// colors left (power too).
		/// </summary>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		/// <returns>False if materials are different.</returns>
		public static bool operator ==(BrumeMaterial left, BrumeMaterial right)
		{
			// Casting to object avoids recursing into this operator.
			if ((object) left == null && (object) right == null)
				return true;

			if ((object) left != null && (object) right == null || (object) left == null && (object) right != null)
				return false;

			// The name is not compared. Color's == also compares known-color identity, so
			// Color.Red differs from FromArgb(255, 0, 0).
			if (left.Ambient == right.Ambient &&
			    left.Diffuse == right.Diffuse &&
			    left.Emissive == right.Emissive &&
			    left.Specular == right.Specular &&
			    left.Power == right.Power)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Different mode.
		/// Materials are considered the same only if all colors right are equal to
		/// colors left (power too).
		/// </summary>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		/// <returns>True if materials are different.</returns>
		public static bool operator !=(BrumeMaterial left, BrumeMaterial right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			// Equals and GetHashCode stay reference-based, so two materials can be == yet not
			// Equals. Dictionaries and hash sets use reference identity.
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
