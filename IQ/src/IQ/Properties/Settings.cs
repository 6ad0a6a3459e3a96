namespace IQ.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
            // Mono writes a setting that still holds its default as an empty value, which the next
            // start reads back instead of the default: every setting is given its value before a save.
            SettingsSaving += (sender, e) =>
            {
                foreach (System.Configuration.SettingsProperty property in Properties)
                {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
