/*
 * Starts WAV playback and returns at once; a null stream does nothing, and any exception from
 * building or starting the player is swallowed silently.
 */
using System;
using System.IO;
using System.Media;

namespace ClientCommon.Helper
{
    /// <summary>
    /// 声音播放
    /// </summary>
    public static class Media
    {
        /// <summary>
        /// 不阻塞地播放一段 WAV；没有声音资源（null）时什么也不做，播放失败只是没有声音
        /// </summary>
        public static void PlaySound(Stream sound)
        {
            if (sound == null)
            {
                return;
            }
            try
            {
                new SoundPlayer(sound).Play();
            }
            catch (Exception)
            {
            }
        }
    }
}
