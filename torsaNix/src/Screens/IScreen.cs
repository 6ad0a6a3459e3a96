/*
 * Base screen that keeps a list of components and forwards move and render calls to them. Add and
 * remove requests are queued and only applied at the start of MoveScene, so components can request
 * changes while the list is being iterated. Dispose clears every object held by the engine.
 */
using System;
using System.Collections.Generic;
using Brume;

namespace torsaNix.Screens
{
	class IScreen : IDisposable
	{
		List<IScreenComponent> _components = new List<IScreenComponent>();
		/// <summary>
		/// Applied before _toAdd in MoveScene, so a component queued for both removal and addition
		/// in one frame ends up added.
		/// </summary>
		Stack<IScreenComponent> _toRemove = new Stack<IScreenComponent>();
		Stack<IScreenComponent> _toAdd = new Stack<IScreenComponent>();

		public void AddScreenComponent(IScreenComponent cmp)
		{
			_toAdd.Push(cmp);
		}

		public void RemoveScreenComponent(IScreenComponent cmp)
		{
			_toRemove.Push(cmp);
		}

		public virtual void AfterRendering()
		{
		}

		public virtual void RenderScene()
		{
			foreach (var c in _components)
				c.RenderScene();
		}

		public virtual void MoveScene(float fElapsedTime)
		{
			// Draining the queues here, outside both foreach loops, keeps _components from
			// changing during enumeration, which would throw.
			while (_toRemove.Count > 0)
				_components.Remove(_toRemove.Pop());
			while (_toAdd.Count > 0)
				_components.Add(_toAdd.Pop());

			foreach (var c in _components)
				c.MoveScene(fElapsedTime);
		}

		public virtual bool Done()
		{
			// By default a screen never reports itself finished.
			return false;
		}

		public virtual string ScreenHint()
		{
			return "";
		}

		public virtual void OnBeforeCloseApp()
		{
		}
		
		public void DisposeTexture(string textureName)
		{
			Brume.Brume eng = QuizForm.Engine;
			BrumeTexture texture = eng.GetTexture(textureName);
			DisposeTexture(texture);
		}

		public void DisposeTexture(BrumeTexture texture)
		{
			Brume.Brume eng = QuizForm.Engine;

			if (texture != null)
			{
				texture.Dispose();
				// The texture is disposed first, then dropped from the engine's collection by its
				// name.
				eng.Textures.Remove(texture.Name);
			}
		}
		
		public void DisposeLight(BrumeLight light)
		{
			if (light != null)
			{
				light.Enabled = false;
				light.Update();
				QuizForm.Engine.DestroyObject(light);
			}
		}

		public virtual void Dispose()
		{
			Brume.Brume e = QuizForm.Engine;

			// Destroys every object the engine returns, not only those this screen created.
			foreach (BrumeObject c in e.GetObjects())
				e.DestroyObject(c);
		}
	}
}
