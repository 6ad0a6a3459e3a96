namespace Brume
{
	/// <summary>
	/// The abstract particle processor, active according to its timer.
	/// </summary>
	public abstract class BrumeParticleProcessor : BrumeIParticleProcessor
	{
		/// <summary>
		/// End timer
		/// </summary>
		public BrumeParticleProcessorTimer Timer;
		/// <summary>
		/// The actual state
		/// </summary>
		private BrumeEParticleProcessorState _State;

		#region Public Accessors

		/// <summary>
		/// The actual state of the processor
		/// </summary>
		public BrumeEParticleProcessorState State
		{
			get { return _State; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public BrumeParticleProcessor() : this(BrumeParticleProcessorTimer.AlwaysActiveTimer)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Timer"></param>
		public BrumeParticleProcessor(BrumeParticleProcessorTimer Timer)
		{
			// Timer is a public field and can be replaced after construction.
			this.Timer = Timer;
		}

		#endregion

		#region Process

		/// <inheritdoc />
		public abstract void Initialize(BrumeParticle Particle);

		/// <inheritdoc />
		public abstract void Process(BrumeParticle Particle, float DeltaTime);

		/// <inheritdoc />
		public BrumeEParticleProcessorState CheckState(float ParticleNormalizedTime, BrumeEParticleProcessorState LastState)
		{
			bool active = true;

			// The window is inclusive: with StartAt 0.2 and EndAt 0.5, t=0.5 is active and t=0.51
			// is not.
			if (!Timer.AlwaysActive)
			{
				if (ParticleNormalizedTime < Timer.StartAt || ParticleNormalizedTime > Timer.EndAt)
				{
					active = false;
				}
			}

			// LastState 0 is the enum's default value. JustAlive and JustDead are returned only on
			// a transition, while _State keeps the settled Alive or Dead.
			if (active && LastState == 0)
			{
				_State = BrumeEParticleProcessorState.Alive;
				return BrumeEParticleProcessorState.JustAlive;
			}
			else if (!active && LastState == BrumeEParticleProcessorState.Alive)
			{
				_State = BrumeEParticleProcessorState.Dead;
				return BrumeEParticleProcessorState.JustDead;
			}

			_State = active ? BrumeEParticleProcessorState.Alive : BrumeEParticleProcessorState.Dead;
			return _State;
		}

		#endregion
	}
}
