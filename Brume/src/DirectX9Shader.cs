/*
 * Wraps a Direct3D effect file. The constructor compiles the file against the device owned by
 * brume.GraphicApi, and values reach the effect through SetVariable. Plain values are kept in
 * shaderParams so LoadAllParams can push them again. Values registered with an attribute wait in
 * mappedParams until ProcessMappedParams computes them from the active camera, an object or the
 * engine clock. EffectHandle lookups are cached by name in paramNames. Callers pick a technique,
 * call Begin for the pass count, then wrap each pass in BeginPass/EndPass. insideBeginPass tells
 * ProcessMappedParams whether to skip once-per-shader params and whether to commit changes.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Brume
{
	/// <summary>
	/// DirectX9 Shader (using effect files).
	/// </summary>
	class DirectX9Shader : BrumeShaderImplementation
	{
		/// <summary>
		/// Brume...
		/// </summary>
		Brume brume;

		/// <summary>
		/// Current technique name.
		/// </summary>
		string currentTechnique;

		/// <summary>
		/// Effect object.
		/// </summary>
		Effect effect;

		/// <summary>
		/// Effect filename.
		/// </summary>
		string filename;

		/// <summary>
		/// Last modify date.
		/// </summary>
		DateTime lastModified;

		/// <summary>
		/// Are we between the BeginPass and EndPass call ? (helps us when using the autoparams).
		/// </summary>
		bool insideBeginPass;

		/// <summary>
		/// Map of automatically mapped paramters.
		/// </summary>
		Dictionary<string, BrumeShaderMappedParam> mappedParams = new Dictionary<string, BrumeShaderMappedParam>(2);

		/// <summary>
		/// Map of non-automaped parameters.
		/// </summary>
		Dictionary<string, object> shaderParams = new Dictionary<string, object>(10);

		/// <summary>
		/// Map of parameters names...
		/// </summary>
		Dictionary<string, EffectHandle> paramNames = new Dictionary<string, EffectHandle>(5);

		/// <summary>
		/// Constructs a new DirectX9Shader instance.
		/// </summary>
		/// <param name="brume">Brume/</param>
		/// <param name="name">Shader name.</param>
		/// <param name="filename">Shader filename.</param>
		public DirectX9Shader(Brume brume, string name, string filename)
		{
			this.brume = brume;
			this.filename = filename;
			lastModified = BrumeFileManager.GetModificationDate(filename);
			LoadEffectFile(filename);
		}

		/// <summary>
		/// Loads the effect file.
		/// </summary>
		/// <param name="filename">Filename.</param>
		private void LoadEffectFile(String filename)
		{
			String errors;
			ShaderFlags flags = 0;
			// Compiler messages are returned in errors; the load fails only when no effect is
			// returned, and warnings are shown without discarding a compiled effect.
			Effect tempEffect = Effect.FromFile(((DirectX9GraphicApi) brume.GraphicApi).GetDevice(), filename, null, null, flags,
			                                    null, out errors);

			// On a failed load, any effect held from before is disposed and cleared. Begin,
			// BeginPass, SetTechnique and SetVariable then take their no-effect paths.
			if (tempEffect == null)
			{
				MessageBox.Show(errors, "Brume Shader Error (" + filename + ")");
				if (effect != null)
				{
					effect.Dispose();
					effect = null;
				}
			}
			else
			{
				if (errors != null && !errors.Equals(""))
					MessageBox.Show(errors, "Brume Shader Error (" + filename + ")");
				// When an effect is already held, it stays in use and a different newly created
				// one is disposed at once. So this method replaces a held effect only after a
				// failed load has cleared it.
				if (effect == null) effect = tempEffect;
				else if (effect != tempEffect) tempEffect.Dispose();
			}
		}

		/// <summary>
		/// Lost device message.
		/// </summary>
		public void OnLostDevice()
		{
			if (effect != null) effect.OnLostDevice();
		}

		/// <summary>
		/// Reset device message.
		/// </summary>
		public void OnResetDevice()
		{
			if (effect != null) effect.OnResetDevice();
		}

		/// <summary>
		/// Loads or reload all params.
		/// Useful if shader has been reloaded.
		/// </summary>
		public void LoadAllParams()
		{
			// reload is true so that SetVariable skips its remove and add on shaderParams.
			// Changing the dictionary while this loop enumerates it would make the enumerator
			// throw. Values computed by ProcessMappedParams are also stored in shaderParams, so
			// their last computed value is replayed as well.
			foreach (string key in shaderParams.Keys)
				SetVariable(key, shaderParams[key], BrumeShaderParams.NULL, true);
		}

		public void SetVariable(string name, object value)
		{
			// Passing BrumeShaderParams.NULL sends the value down the plain path, so it is stored
			// and sent at once rather than mapped.
			SetVariable(name, value, BrumeShaderParams.NULL);
		}

		public void SetVariable(string name, object objectToUse, BrumeShaderParams objectAttribute)
		{
			SetVariable(name, objectToUse, objectAttribute, false);
		}

		/// <summary>
		/// Sets the value of a shader variable.
		/// object cannot be other than BrumeTexture, BrumeMatrix, BrumeVector, System.Drawing.Color,
		/// float, int or BrumeShaderParams.
		/// </summary>
		/// <param name="name">Variable name.</param>
		/// <param name="value">Value object.</param>
		/// <param name="objectAttribute">Object attribute.</param>
		/// <param name="reload">reload.</param>
		private void SetVariable(string name, object value, BrumeShaderParams objectAttribute, bool reload)
		{
			// A real attribute registers a mapping and returns without touching the effect. A
			// later registration under the same name replaces the earlier one. The actual matrix
			// or vector is computed only in ProcessMappedParams.
			if (objectAttribute != BrumeShaderParams.NULL)
			{
				if (mappedParams.ContainsKey(name)) mappedParams.Remove(name);

				mappedParams.Add(name, new BrumeShaderMappedParam(value, objectAttribute));
				return;
			}
			else
			{
				// Values are stored even while no effect is loaded, so LoadAllParams can send them
				// after a successful load. A reload call only resends and leaves the dictionary
				// unchanged.
				if (!reload)
				{
					if (shaderParams.ContainsKey(name)) shaderParams.Remove(name);

					// A null value is reported below but not stored, so LoadAllParams does not replay it.
					if (value != null) shaderParams.Add(name, value);
				}

				if (effect == null) return;
			}

			// Getting the handle..
			EffectHandle handle = null;
			if (!paramNames.TryGetValue(name, out handle))
			{
				handle = EffectHandle.FromString(name);
				paramNames.Add(name, handle);
			}

			// Setting..
			if (value is BrumeTexture)
			{
				BaseTexture texture = ((DirectX9Texture) ((BrumeTexture) value).GetInternal()).GetBaseTexture();
				effect.SetValue(handle, texture);
			}
			else if (value is BrumeMatrix)
			{
				Matrix m = BrumeToDirectXMatrix((BrumeMatrix) value);
				effect.SetValue(handle, m);
			}
			else if (value is BrumeVector2)
			{
				float[] floatValue = new float[2];

				floatValue[0] = ((BrumeVector2) value).X;
				floatValue[1] = ((BrumeVector2) value).Y;

				effect.SetValue(handle, floatValue);
			}
			else if (value is BrumeVector)
			{
				// A BrumeVector is widened to four components with w = 0, so (1, 2, 3) becomes (1,
				// 2, 3, 0).
				Vector3 v = BrumeToDirectXVector((BrumeVector) value);
				Vector4 v4 = new Vector4(v.X, v.Y, v.Z, 0);
				effect.SetValue(handle, v4);
			}
			else if (value is BrumeVector4)
			{
				effect.SetValue(handle, BrumeToDirectXVector4((BrumeVector4) value));
			}
			else if (value is System.Drawing.Color)
			{
				// Channels are scaled from 0–255 bytes to 0–1 floats. For example, ARGB (255, 128,
				// 0, 64) becomes x, y, z, w = (0.502, 0, 0.251, 1).
				effect.SetValue(handle, ColorToDirectXVector4((System.Drawing.Color) value));
			}
			else if (value is float)
			{
				effect.SetValue(handle, (float) value);
			}
			else if (value is int)
			{
				effect.SetValue(handle, (int) value);
			}
			else if (value is Boolean)
			{
				effect.SetValue(handle, (bool) value);
			}
			else if (value is BrumeShaderParams)
			{
				// A BrumeShaderParams value only works as a mapping target, so passing one through
				// the plain path is reported instead of sent.
				MessageBox.Show("Invalid value 'BrumeShaderParams' for shader variable '" +
				                name + "'. Please use SetVariable(string, object, BrumeShaderParams).",
				                "Brume Shader Error (" + filename + ")");
			}
			else
			{
				// A null value matches none of the branches above, so it reaches here and is
				// reported as null.
				MessageBox.Show("Unsupported value type '" + (value == null ? "null" : value.GetType().ToString()) +
				                "' for shader variable '" + name + "'",
				                "Brume Shader Error (" + filename + ")");
			}
		}

		/// <summary>
		/// Has a variable ?
		/// </summary>
		/// <param name="name">Variable name.</param>
		public bool HasVariable(string name)
		{
			// Only plain values count here. A mapped name appears only after ProcessMappedParams
			// has stored its computed value through the plain path.
			return shaderParams.ContainsKey(name);
		}

		/// <summary>
		/// Gets the value of a variable.
		/// </summary>
		/// <param name="name">Variable name.</param>
		/// <returns>Variable value.</returns>
		public object GetVariable(string name)
		{
			// A name that was never stored makes the Dictionary indexer throw
			// KeyNotFoundException; check HasVariable first to avoid it.
			return shaderParams[name];
		}

		/// <summary>
		/// Processes (i.e : SetVariable when needed) all automatically mapped parameters.
		/// </summary>
		/// <param name="self">Current BrumeObject.</param>
		public void ProcessMappedParams(BrumeObject self)
		{
			BrumeShaderMappedParam parameter = null;

			bool reloadIsNeeded = false;
			string key = null;

			foreach (KeyValuePair<string, BrumeShaderMappedParam> param in mappedParams)
			{
				key = param.Key;
				parameter = param.Value;

				string errorMessage = null;
				object valueToSet = null;

				// Inside a pass, params flagged as once-per-shader are left alone. They are sent
				// only when this runs outside BeginPass/EndPass.
				if (insideBeginPass && parameter.SetOnlyOncePerShader)
					continue;

				BrumeObject objectUsed = null;
				BrumeShaderParams shaderParam = BrumeShaderParams.NULL;

				// The mapped object is either a BrumeShaderParams selector (SELF for the object
				// passed in as self, ACTIVE_CAMERA for brume.ActiveCamera) or a specific
				// BrumeObject. Anything else leaves both locals unset, and the cases below that
				// need an object then report an error.
				if (parameter.Object is BrumeShaderParams)
					shaderParam = (BrumeShaderParams) parameter.Object;
				else if (parameter.Object is BrumeObject)
					objectUsed = (BrumeObject) parameter.Object;

				switch (parameter.ObjectAttribute)
				{
					// The projection always comes from brume.ActiveCamera. An object or SELF only
					// chooses which RenderStates.Perspective setting goes to ComputeProjection,
					// while ACTIVE_CAMERA takes the camera's stored ProjectionMatrix. VIEW below
					// follows the same pattern.
					case BrumeShaderParams.PROJECTION:
						if (objectUsed != null)
							valueToSet = brume.ActiveCamera.ComputeProjection(objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = brume.ActiveCamera.ComputeProjection(self.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.ACTIVE_CAMERA)
							valueToSet = brume.ActiveCamera.ProjectionMatrix;
						else
							errorMessage = "BrumeCamera";
						break;

					case BrumeShaderParams.VIEW:
						if (objectUsed != null)
							valueToSet = brume.ActiveCamera.ComputeView(objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = brume.ActiveCamera.ComputeView(self.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.ACTIVE_CAMERA)
							valueToSet = brume.ActiveCamera.ViewMatrix;
						else
							errorMessage = "BrumeCamera";
						break;

					case BrumeShaderParams.REFLECTED_VIEW:
						// This case tests the raw mapped object for a BrumeCamera and also accepts
						// ACTIVE_CAMERA, but not SELF.
						if (parameter.Object is BrumeCamera)
							valueToSet = ((BrumeCamera) parameter.Object).ReflectedViewMatrix;
						else if (shaderParam == BrumeShaderParams.ACTIVE_CAMERA)
							valueToSet = brume.ActiveCamera.ReflectedViewMatrix;
						else
							errorMessage = "BrumeCamera";
						break;

					// Matrices are multiplied left to right as view then projection. The world
					// cases below use the same order, for example world × view × projection for
					// WORLD_VIEW_PROJECTION.
					case BrumeShaderParams.VIEW_PROJECTION:
						if (objectUsed != null)
							valueToSet = brume.ActiveCamera.ComputeView(objectUsed.RenderStates.Perspective) *
							             brume.ActiveCamera.ComputeProjection(objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = brume.ActiveCamera.ComputeView(self.RenderStates.Perspective) *
							             brume.ActiveCamera.ComputeProjection(self.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.ACTIVE_CAMERA)
							valueToSet = brume.ActiveCamera.ViewMatrix * brume.ActiveCamera.ProjectionMatrix;
						else
							errorMessage = "BrumeCamera";
						break;

					case BrumeShaderParams.WORLD:
						if (objectUsed != null)
							valueToSet = objectUsed.WorldTransformation;
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.WorldTransformation;
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_INVERT:
						if (objectUsed != null)
						{
							BrumeMatrix m = objectUsed.WorldTransformation;
							m.Invert();
							valueToSet = m;
						}
						else if (shaderParam == BrumeShaderParams.SELF)
						{
							BrumeMatrix m = self.WorldTransformation;
							m.Invert();
							valueToSet = m;
						}
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_INVERT_TRANSPOSE:
						if (objectUsed != null)
						{
							BrumeMatrix m = ((BrumeObject) parameter.Object).WorldTransformation;
							m.Invert();
							m.Transpose();
							valueToSet = m;
						}
						else if (shaderParam == BrumeShaderParams.SELF)
						{
							BrumeMatrix m = self.WorldTransformation;
							m.Invert();
							m.Transpose();
							valueToSet = m;
						}
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_VIEW:
						if (objectUsed != null)
							valueToSet = objectUsed.WorldTransformation * brume.ActiveCamera.ComputeView(
								objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.WorldTransformation *
							             brume.ActiveCamera.ComputeView(self.RenderStates.Perspective);
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_REFLECTED_VIEW:
						if (objectUsed != null)
							valueToSet = objectUsed.WorldTransformation * brume.ActiveCamera.ReflectedViewMatrix;
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.WorldTransformation * brume.ActiveCamera.ReflectedViewMatrix;
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_VIEW_PROJECTION:
						if (objectUsed != null)
							valueToSet = objectUsed.WorldTransformation *
							             brume.ActiveCamera.ComputeView(objectUsed.RenderStates.Perspective) *
							             brume.ActiveCamera.ComputeProjection(objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.WorldTransformation *
							             brume.ActiveCamera.ComputeView(self.RenderStates.Perspective) *
							             brume.ActiveCamera.ComputeProjection(self.RenderStates.Perspective);
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.WORLD_REFLECTED_VIEW_PROJECTION:
						if (objectUsed != null)
							valueToSet = objectUsed.WorldTransformation * brume.ActiveCamera.ReflectedViewMatrix *
							             brume.ActiveCamera.ComputeProjection(objectUsed.RenderStates.Perspective);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.WorldTransformation * brume.ActiveCamera.ReflectedViewMatrix *
							             brume.ActiveCamera.ComputeProjection(self.RenderStates.Perspective);
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.RIGHT:
						if (objectUsed != null)
							valueToSet = ((BrumeObject) parameter.Object).Right;
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.Right;
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.UP:
						if (objectUsed != null)
							valueToSet = objectUsed.Up;
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.Up;
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.DIR:
						if (objectUsed != null)
							valueToSet = objectUsed.Dir;
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = self.Dir;
						else
							errorMessage = "BrumeObject";
						break;

					// Positions are wrapped as points with w = 1, unlike the w = 0 that
					// SetVariable gives a plain BrumeVector. ACTIVE_CAMERA is accepted here and
					// uses the camera's Pos.
					case BrumeShaderParams.POSITION:
						if (objectUsed != null)
							valueToSet = new BrumeVector4(objectUsed.Pos, 1);
						else if (shaderParam == BrumeShaderParams.ACTIVE_CAMERA)
							valueToSet = new BrumeVector4(brume.ActiveCamera.Pos, 1);
						else if (shaderParam == BrumeShaderParams.SELF)
							valueToSet = new BrumeVector4(self.Pos, 1);
						else
							errorMessage = "BrumeObject";
						break;

					case BrumeShaderParams.TOTAL_TIME:
						valueToSet = brume.TotalTime;
						break;

					case BrumeShaderParams.ELAPSED_TIME:
						valueToSet = brume.ElapsedTime;
						break;
				}

				// A mapped object of the wrong kind shows a message naming the expected type and
				// sends nothing for that param. The loop then continues with the remaining params.
				if (errorMessage != null)
				{
					MessageBox.Show("Invalid type for mapped shader variable '" + key
					                + "'. Should be " + errorMessage, "Brume Shader Error (" + filename + ")");
				}
				else
				{
					// The computed value goes through the plain path, which also stores it in
					// shaderParams under the same key. That path never touches mappedParams, so
					// the enumeration here is not disturbed. An attribute that no case handles
					// leaves valueToSet null, which SetVariable reports as a null value once an
					// effect is loaded.
					SetVariable(key, valueToSet);
					reloadIsNeeded = true;
				}
			}

			// Values changed between BeginPass and EndPass reach the device only after
			// CommitChanges. So one commit is made after the loop whenever any value was set.
			if (insideBeginPass)
				if (reloadIsNeeded)
					effect.CommitChanges();
		}

		public void SetTechnique(string name)
		{
			// The name is stored even when no effect is loaded. An invalid name shows a message
			// instead of letting the exception escape.
			currentTechnique = name;
			if (effect == null) return;

			try
			{
				effect.Technique = name;
			}
			catch (Direct3DXException)
			{
				MessageBox.Show("Error specifying technique : " + name + " (using default)", "Brume Shader Error (" + filename + ")");
			}
		}

		public int Begin()
		{
			// Returns the pass count from effect.Begin, or -1 when no effect is loaded, so a
			// caller looping from 0 to the result runs no passes. Each pass is then wrapped in
			// BeginPass and EndPass before End.
			if (effect == null) return -1;
			return effect.Begin(FX.None);
		}

		public void End()
		{
			if (effect == null) return;
			effect.End();
		}

		public void BeginPass(int i)
		{
			if (effect == null) return;
			effect.BeginPass(i);
			// The flag is set only after the effect has entered the pass and stays false when no
			// effect is loaded. In that state ProcessMappedParams neither skips once-per-shader
			// params nor commits.
			insideBeginPass = true;
		}

		public void EndPass()
		{
			if (effect == null) return;
			effect.EndPass();
			insideBeginPass = false;
		}

		private Vector3 BrumeToDirectXVector(BrumeVector vector)
		{
			Vector3 v = new Vector3();
			v.X = vector.X;
			v.Y = vector.Y;
			v.Z = vector.Z;

			return v;
		}

		private Vector4 BrumeToDirectXVector4(BrumeVector4 vector)
		{
			Vector4 v = new Vector4();
			v.X = vector.X;
			v.Y = vector.Y;
			v.Z = vector.Z;
			v.W = vector.W;

			return v;
		}

		private Vector4 ColorToDirectXVector4(Color color)
		{
			Vector4 v = new Vector4();
			v.X = color.R / 255.0f;
			v.Y = color.G / 255.0f;
			v.Z = color.B / 255.0f;
			v.W = color.A / 255.0f;

			return v;
		}

		private Matrix BrumeToDirectXMatrix(BrumeMatrix matrix)
		{
			// All 16 elements are copied under the same row and column name, so the Identity start
			// value is fully overwritten and nothing is transposed.
			Matrix m = Matrix.Identity;

			m.M11 = matrix.M11;
			m.M12 = matrix.M12;
			m.M13 = matrix.M13;
			m.M14 = matrix.M14;
			m.M21 = matrix.M21;
			m.M22 = matrix.M22;
			m.M23 = matrix.M23;
			m.M24 = matrix.M24;
			m.M31 = matrix.M31;
			m.M32 = matrix.M32;
			m.M33 = matrix.M33;
			m.M34 = matrix.M34;
			m.M41 = matrix.M41;
			m.M42 = matrix.M42;
			m.M43 = matrix.M43;
			m.M44 = matrix.M44;

			return m;
		}
	}
}
