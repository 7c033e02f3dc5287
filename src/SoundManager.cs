using UnityEngine;

/// <summary>
/// Plays the game's sounds by index; silent while sound is off (a true sound status means off).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource[] Sounds;

    public void PlaySound(int index)
    {
        if (!Constant.GetSoundStatus())
        {
            Sounds[index].Play();
        }
    }
}
