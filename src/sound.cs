/*
 * Keeps one persistent AudioSource and its clips, with one method per effect that plays its clip
 * through PlayOneShot. ChangeSound toggles a shared mute flag and applies it to that source.
 */
using UnityEngine;

/// <summary>
/// A single persistent audio player; the mini-games play their effects through sd.
/// </summary>
public class sound : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake claims sd and survives scene loads. Any later copy destroys
    /// itself, so callers always reach the original.
    /// </summary>
    public static sound sd;

    public AudioSource soundAudio;

    public AudioClip gamesd;

    public AudioClip clicksd;
    public AudioClip startsd;
    public AudioClip angrysd;
    public AudioClip warnsd;
    public AudioClip clearsd;
    public AudioClip achivesd;
    public AudioClip oversd;
    public AudioClip winsd;
    public AudioClip throwsd;
    public AudioClip jumpsd;
    public AudioClip popsd;
    public AudioClip snowsd;
    public AudioClip creamsd;
    public AudioClip colidesd;
    public AudioClip kisssd;


    /// <summary>
    /// The flag takes effect only through ChangeSound, which copies it to soundAudio.
    /// </summary>
    public static bool mute;

    void Awake()
    {
        if (sd == null)
        {
            DontDestroyOnLoad(this.gameObject);
            sd = this;
        }
        else if (sd != this)
        {
            Destroy(gameObject);
        }
    }
    public void ChangeSound()
    {
        mute = !mute;
        soundAudio.mute = mute;
    }

    /// <summary>
    /// PlayOneShot lets effects overlap without cutting each other off, and they all follow
    /// soundAudio's volume and mute.
    /// </summary>
    public void PlayClick()
    {
        soundAudio.PlayOneShot(clicksd);
    }

    public void PlayStartSd()
    {
        soundAudio.PlayOneShot(startsd);
    }
    
    public void PlayWarnSd()
    {
        soundAudio.PlayOneShot(warnsd);
    }

    public void PlayPopSd()
    {
        soundAudio.PlayOneShot(popsd);
    }

    public void PlayThrowSd()
    {
        soundAudio.PlayOneShot(throwsd);
    }

    public void PlayJumpSd()
    {
        soundAudio.PlayOneShot(jumpsd);
    }

    public void PlayClearSd()
    {
        soundAudio.PlayOneShot(clearsd);
    }

    public void PlayAngrySd()
    {
        soundAudio.PlayOneShot(angrysd);
    }

    public void PlayAchiveSd()
    {
        soundAudio.PlayOneShot(achivesd);
    }

    public void PlayOverSd()
    {
        soundAudio.PlayOneShot(oversd);
    }

    public void PlayWinSd()
    {
        soundAudio.PlayOneShot(winsd);
    }

    public void PlaySnowSd()
    {
        soundAudio.PlayOneShot(snowsd);
    }

    public void PlayCreamSd()
    {
        soundAudio.PlayOneShot(creamsd);
    }

    public void PlayCollideSd()
    {
        soundAudio.PlayOneShot(colidesd);
    }

    public void PlayKissSd()
    {
        soundAudio.PlayOneShot(kisssd);
    }


}
