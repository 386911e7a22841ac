// Stand-in for the CCS.SoundPlayer asset's sound manager. There is no sound device here: playing a clip
// writes a line naming the clip and the channel.
using UnityEngine;

namespace CCS.SoundPlayer
{
    public enum MixerPlayer
    {
        Wheel1
    }

    public class SoundManager
    {
        public static SoundManager Instance { get; } = new SoundManager();

        public void PlaySound(MixerPlayer player, AudioClip clip) => Debug.Log($"[SoundManager]: playing {clip.name} on {player}");
    }
}
