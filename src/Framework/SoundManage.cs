using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music (Resources ConstData.MusicPath + name) and sounds (ConstData.SoundPath + name) while
/// the player's settings allow them.
/// </summary>
public class SoundManage : HS.Base.HS_SingletonGameObject<SoundManage>
{
    private AudioSource mMusicSource;
    private AudioSource mSoundSource;
    private List<AudioSource> mPlayedSources = new List<AudioSource>();

    public void PlayMusic(string name)
    {
        if (!GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic)
        {
            return;
        }
        if (mMusicSource == null)
        {
            mMusicSource = gameObject.AddComponent<AudioSource>();
            mMusicSource.loop = true;
        }
        mMusicSource.clip = Resources.Load<AudioClip>(ConstData.MusicPath + name);
        mMusicSource.Play();
    }

    public void StopMusic()
    {
        if (mMusicSource != null)
        {
            mMusicSource.Stop();
        }
    }

    /// <summary>
    /// Plays on go's AudioSource, or with onObject false (objects that vanish soon, like flying
    /// coins) on the manager's own.
    /// </summary>
    public void PlayerSound(GameObject go, string name, bool onObject = true)
    {
        if (!GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound)
        {
            return;
        }
        AudioSource source = onObject ? go.GetComponent<AudioSource>() : mSoundSource;
        if (source == null)
        {
            source = (onObject ? go : gameObject).AddComponent<AudioSource>();
            if (!onObject)
            {
                mSoundSource = source;
            }
        }
        source.clip = Resources.Load<AudioClip>(ConstData.SoundPath + name);
        source.Play();
        mPlayedSources.RemoveAll(s => s == null);
        if (!mPlayedSources.Contains(source))
        {
            mPlayedSources.Add(source);
        }
    }

    /// <summary>
    /// Stops every sound played so far; music goes on.
    /// </summary>
    public void StopSound()
    {
        foreach (AudioSource source in mPlayedSources)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
