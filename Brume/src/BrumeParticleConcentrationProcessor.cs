namespace Brume
{
	/// <summary>
	/// A particle processor who handle the concentration functionnality.
	/// </summary>
	class BrumeParticleConcentrationProcessor : BrumeParticleProcessor
	{
		/// <summary>
		/// Emitter whose center every single particles will concentrate to and regenerate.
		/// </summary>
		private BrumeIParticleEmitter ParticleEmitter;

		#region Constructors

		/// <inheritdoc />
		public BrumeParticleConcentrationProcessor(BrumeIParticleEmitter ParticleEmitter) :
			this(ParticleEmitter, BrumeParticleProcessorTimer.AlwaysActiveTimer)
		{
		}

		/// <inheritdoc />
		public BrumeParticleConcentrationProcessor(BrumeIParticleEmitter ParticleEmitter, BrumeParticleProcessorTimer Timer)
			: base(Timer)
		{
			this.ParticleEmitter = ParticleEmitter;
		}

		#endregion

		#region Methods

		/// <summary>
		/// I would overload the Initialize because here we don't need to init a particular initial position. I just need to set the initial direction
		/// </summary>
		/// <param name="Particle">The Particle on which to apply the processor</param>
		public sealed override void Initialize(BrumeParticle Particle)
		{
			// The direction is a unit vector from the particle toward the emitter center.
			Particle.Direction = ParticleEmitter.Center - Particle.Position;
			Particle.Direction.Normalize();
		}

		/// <inheritdoc />
		public sealed override void Process(BrumeParticle Particle, float DeltaTime)
		{
			//if the direction of the particle changes, then we just regenerate it
			BrumeVector p = ParticleEmitter.Center - Particle.Position;
			p.Normalize();
			// Once the particle passes the center the direction reverses and l reaches about 2.
			// Drift below 0.005 is tolerated.
			float l = (Particle.Direction - p).Length();

			if (l > 0.005f)
				Particle.CurrentLifeTime = Particle.LifeTime;
		}
		
		#endregion
	}
}
