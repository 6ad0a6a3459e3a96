namespace Brume
{
    /* Shader */

    /// <summary>
    /// Class that implement a standard shader to use with objects.
    /// </summary>
    public class BrumeShader
    {
        private Brume brume;

        public string Name;
        public string Filename;
        private BrumeShaderImplementation shaderImpl;

        /// <summary>
        /// Create a shader object.
        /// </summary>
        /// <param name="brume">Engine instance.</param>
        /// <param name="name">Name of the shader.</param>
        /// <param name="filename">Filename of the shader.</param>
        public BrumeShader(Brume brume, string name, string filename)
        {
            this.brume = brume;
            Name = name;
            Filename = filename;

            // The implementation is loaded before registration, so if GetShader throws, the shader
            // is never added to brume.Shaders.
            shaderImpl = brume.GraphicApi.GetShader(name, filename);
            brume.Shaders.Add(name, this);
        }

        /// <summary>
	    /// Sets a parameters value by name (e.g. "transform").
        /// </summary>
        /// <param name="name">Name of the variable.</param>
        /// <param name="value">Value to send.</param>
        public void SetVariable(string name, object value)
        {
            shaderImpl.SetVariable(name, value);
        }

        /// <summary>
        /// Checks whether the shader has the specified variable.
        /// </summary>
        /// <param name="name">Name of the variable.</param>
        /// <returns>True if this shader has the specified variable, false otherwise.</returns>
        public bool HasVariable(string name)
        {
            return shaderImpl.HasVariable(name);
        }

        /// <summary>
        /// Maps the variable to an attribute of objectToUse instead of passing a fixed value.
        /// </summary>
        public void SetVariable(string name, object objectToUse, BrumeShaderParams objectAttribute)
        {
            shaderImpl.SetVariable(name, objectToUse, objectAttribute);
        }

        public object GetVariable(string name)
        {
            return shaderImpl.GetVariable(name);
        }

        public void SetTechnique(string name)
        {
            shaderImpl.SetTechnique(name);
        }

        /// <summary>
        /// Signals the shader object that it is about to begin sending geometry to the device. 
        /// </summary>
        public int Begin()
        {
            // Calls must nest as Begin, then one BeginPass/EndPass pair per pass, then End. The
            // returned int comes straight from the implementation.
            return shaderImpl.Begin();
        }

        public void ProcessMappedParams(BrumeObject self)
        {
            shaderImpl.ProcessMappedParams(self);
        }

        /// <summary>
        /// Signals the shader that the specified pass will occur.
        /// </summary>
        public void BeginPass(int i)
        {
            shaderImpl.BeginPass(i);
        }

        public void EndPass()
        {
            shaderImpl.EndPass();
        }

        /// <summary>
        /// Signals the shader object that it is done sending geometry to the device.
        /// </summary>
        public void End()
        {
            shaderImpl.End();
        }

        public void LoadAllParams()
        {
            shaderImpl.LoadAllParams();
        }

        /// <summary>
        /// Forwards the device-loss notice. OnResetDevice is its counterpart once the device has
        /// been reset.
        /// </summary>
        public void OnLostDevice()
        {
            shaderImpl.OnLostDevice();
        }

        public void OnResetDevice()
        {
            shaderImpl.OnResetDevice();
        }
    }
}
