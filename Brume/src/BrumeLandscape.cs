namespace Brume
{
    /// <summary>
    /// Landscape
    /// </summary>
    class BrumeLandscape
    {
            /// <summary>
            /// The constructor is empty because the class holds no state.
            /// </summary>
            public BrumeLandscape()
		    {
		    }
    }
}
