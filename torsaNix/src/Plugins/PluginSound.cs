/*
 * Lets plugins load, play, stop, unload and set the volume of music through the shared
 * SoundManager, remembering which names this instance has loaded.
 */
using System;
using System.Collections.Generic;
using TORVORIO.QX.Plugin;
using Brume;
using torsaNix.Helpers;

namespace torsaNix.Plugins
{
    class PluginSound : IPluginSound
    {
        #region IPluginSound Members
        /// <summary>
        /// This lists the names loaded through this instance. LoadMusic does nothing for a listed
        /// name or an empty file name, and UnloadMusic acts only on listed names. Play, stop and
        /// volume calls are passed on without this check.
        /// </summary>
        List<string> _loaded = new List<string>();
        public void LoadMusic(string musicName, string fileName, bool loop)
        {
            if (!string.IsNullOrEmpty(fileName) && !_loaded.Contains(musicName))
            {
                SoundManager.Instance.LoadMusic(musicName, fileName, false, loop ? BrumeSoundParams.FUNC_S_LOOPING : BrumeSoundParams.FUNC_S_NOTLOOPING);
                _loaded.Add(musicName);
            }
        }

        public void PlayMusic(string musicName)
        {
            SoundManager.Instance.PlayMusic(musicName);
        }

        public void StopMusic(string musicName)
        {
            SoundManager.Instance.StopMusic(musicName);
        }

        public void UnloadMusic(string musicName)
        {
            if (_loaded.Contains(musicName))
            {
                SoundManager.Instance.UnloadMusic(musicName);
                _loaded.Remove(musicName);
            }
        }

        public void SetMusicVolume(string music, int volume)
        {
            SoundManager.Instance.SetMusicVolume(music, volume);
        }
        #endregion
    }
}
