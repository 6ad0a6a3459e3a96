using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Brume
{
	/// <summary>
	/// Alpha Last renderer (at least with 3D models loaded from MS3D or X files.
	/// Render all objects first, then render alpha object (sorted too).
	/// Width BrumeX files, mesh must have sen up transparency by parding a color 
	/// with alpha value &lt; 255.
	/// </summary>
	class BrumeAlphaLastRenderer : BrumeRenderer
	{
		/// <summary>
		/// Brume.
		/// </summary>
		Brume brume;

		/// <summary>
		/// Constructs a new BrumeAlphaLastRenderer.
		/// </summary>
		/// <param name="brume">Brume.</param>
		public BrumeAlphaLastRenderer(Brume brume)
		{
			this.brume = brume;
		}

		/// <summary>
		/// Renders the list of BrumeObjects.
		/// </summary>
		/// <param name="list">List.</param>
		public void Render(List<BrumeObject> list)
		{
			// First, we render objects without alpha ...
			foreach (BrumeObject o in list)
			{
				// Opaque objects go first so that blended ones are drawn over finished surfaces.
				// Children go through a full recursive Render inside their parent's pass, and
				// children of a hidden parent are never drawn.
				if (o.RenderStates.AlphaBlending == BrumeRenderParams.ALPHABLENDING_NO && o.IsVisible())
				{
					brume.GraphicApi.SetWorld(o.WorldTransformation);
					brume.ComputeObjectStates(o);
					
					o.Render();
					
					if (o.HasBoundingVolume && o.ShowBoundingVolumes)
						o.RenderBoundingVolumes();

					// If object has child
					if (o.Childs.Count > 0)
						Render(o.Childs);
				}
			}
			
			// Then using alpha values.
			foreach (BrumeObject o in list)
			{
				if (o.RenderStates.AlphaBlending != BrumeRenderParams.ALPHABLENDING_NO && o.IsVisible())
				{	
				    brume.GraphicApi.SetWorld(o.WorldTransformation);
				    
				    // The >= 255 test is set only for the ComputeObjectStates call. AlphaTesting
				    // is switched back to NO before Render, while AlphaTestingValue stays at 255.
				    o.RenderStates.AlphaTesting = BrumeRenderParams.ALPHATESTING_GREATHEREQUAL;
				    o.RenderStates.AlphaTestingValue = 255;
				    brume.ComputeObjectStates(o);
				    
				    o.RenderStates.AlphaTesting = BrumeRenderParams.ALPHATESTING_NO;
				    o.Render();

					if (o.HasBoundingVolume && o.ShowBoundingVolumes)
						o.RenderBoundingVolumes();

					// If object has child
					if (o.Childs.Count > 0)
						Render(o.Childs);
				}
			}

			// We do not want alpha testing for further object.
			brume.GraphicApi.SetAlphaTesting(BrumeRenderParams.ALPHATESTING_NO, 0);
		}
	}
}
