using Brume.Utils;

namespace Brume
{
	/// <summary>
	/// Acceleration Processor : this simple processor update the speed with an acceleration defined
	/// You can also specify a acceleration noise if you want to
	/// </summary>
	public class BrumeParticleAcceleratorProcessor : BrumeParticleProcessor
	{
		/// <summary>
		/// The acceleration
		/// </summary>
		public float Acceleration;
		/// <summary>
		/// The acceleration noise
		/// </summary>
		public float AccelerationNoise;

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Acceleration">the acceleration for the particle</param>
		/// <param name="AccelerationNoise">the noise acceleration for the particle</param>
		public BrumeParticleAcceleratorProcessor(float Acceleration, float AccelerationNoise) :
			this(Acceleration, AccelerationNoise, BrumeParticleProcessorTimer.AlwaysActiveTimer)
		{}

		/// <summary>
		/// Constructor
		/// </summary>
		public BrumeParticleAcceleratorProcessor(float Acceleration, float AccelerationNoise, BrumeParticleProcessorTimer Timer) :
			base(Timer)
		{
			this.Acceleration = Acceleration;
			this.AccelerationNoise = AccelerationNoise;
		}

		#endregion

		#region Methods

		/// <summary>
		/// the acceleration is set at init time
		/// </summary>
		/// <param name="Particle">the particle on which to operate</param>
		public sealed override void Initialize(BrumeParticle Particle)
		{
			// The acceleration is drawn once per particle, offset by a value between
			// -AccelerationNoise and AccelerationNoise.
			Particle.Acceleration = this.Acceleration + global::Brume.Utils.Randomizer.GetRandomFloat(-this.AccelerationNoise, this.AccelerationNoise);
		}

		/// <inheritdoc />
		public sealed override void Process(BrumeParticle Particle, float DeltaTime)
		{		   
			// Speed is a scalar, so only its magnitude changes. With a=2 and dt=0.016, it gains
			// 0.032 per call.
			Particle.Speed += Particle.Acceleration * DeltaTime;
		}

		#endregion
	}
}
