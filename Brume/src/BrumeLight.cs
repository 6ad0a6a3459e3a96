/*
 * Holds the parameters of an engine light (colors, three attenuation factors, falloff, cone
 * angles, range and an enabled flag) and passes them to the graphics API. Setters only store
 * values; Update hands the whole light to the graphics API, and Init does so by calling Update.
 * BrumePointLight is a shortcut constructor that fills position, diffuse color, range and the
 * first attenuation factor.
 */
using System;
using System.Drawing;

namespace Brume
{
    /* Light */

    /// <summary>
    /// Class that implement a common light.
    /// </summary>
    public class BrumeLight : BrumeLightedObject
    {
        /// <summary>
        /// Color.Empty is the starting value of all three colors until a caller or subclass sets
        /// them.
        /// </summary>
        protected System.Drawing.Color ambient = System.Drawing.Color.Empty;
        public System.Drawing.Color Ambient
        {
            get { return ambient; }
            set { ambient = value; }
        }

        protected System.Drawing.Color diffuse = System.Drawing.Color.Empty;
        public System.Drawing.Color Diffuse
        {
            get { return diffuse; }
            set { diffuse = value; }
        }

        protected System.Drawing.Color specular = System.Drawing.Color.Empty;
        public System.Drawing.Color Specular
        {
            get { return specular; }
            set { specular = value; }
        }

        protected float attenuation0;
        public float Attenuation0
        {
            get { return attenuation0; }
            set { attenuation0 = value; }
        }

        protected float attenuation1;
        public float Attenuation1
        {
            get { return attenuation1; }
            set { attenuation1 = value; }
        }

        protected float attenuation2;
        public float Attenuation2
        {
            get { return attenuation2; }
            set { attenuation2 = value; }
        }

        protected float falloff = 1;
        public float Falloff
        {
            get { return falloff; }
            set { falloff = value; }
        }

		protected float innerConeAngle = (float)0.6;
		public float InnerConeAngle
		{
			get { return innerConeAngle; }
			set { innerConeAngle = value; }
		}

		protected float outerConeAngle = (float)0.5;
		public float OuterConeAngle
		{
			get { return outerConeAngle; }
			set { outerConeAngle = value; }
		}

        protected float range = 10;
        public float Range
        {
            get { return range; }
            set { range = value; }
        }

        /// <summary>
        /// Starts false; neither constructor in this file sets it.
        /// </summary>
        protected bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public BrumeLight(Brume brume, string name)
            : base (brume, name)
        {
        }

        public override void Init()
        {
            Update();
        }

        public void Update()
        {
            // Changed properties reach the graphics API only through this call, so call Update
            // again after setting them on an initialized light.
            brume.GraphicApi.UpdateLight(this);
        }
    }

	/// <summary>
	/// This class is only used to store default information for a point light, and to allow easy creation of lights.
	/// </summary>
	public class BrumePointLight : BrumeLight
	{
		public BrumePointLight(Brume brume, string name, BrumeVector pos, Color diffuse, float range, float attenuation)
			: base (brume, name)
		{
			this.Pos = pos;
			this.diffuse = diffuse;
			this.range = range;
			// The single attenuation argument goes to attenuation0 only; attenuation1 and
			// attenuation2 stay zero, and falloff, cone angles keep their field defaults.
			this.attenuation0 = attenuation;
		}
	}
}
