/*
 * Plays background music on one looping AudioSource and sound effects on a pool of eight, all
 * added to this object in Awake. Static methods forward to the last-awakened instance, so they
 * need a SoundManager in the scene.
 */
using DG.Tweening;
using UnityEngine;

namespace Main.Game
{
  public class SoundManager : MonoBehaviour
  {
    public enum BGMType
    {
      Main,
      Game,
      Clear,
    }

    public enum SEType
    {
      Select,
      ConnectOne,
      ConnectAll,
      Hint
    }

    static SoundManager instance;

    [SerializeField]
    AudioClip mainBGM;
    [SerializeField]
    AudioClip[] gameBGM;
    [SerializeField]
    AudioClip selectSE;
    [SerializeField]
    AudioClip connectOneSE;
    [SerializeField]
    AudioClip connectAllSE;
    [SerializeField]
    AudioClip hintSE;

    AudioSource bgmAudioSource;

    /// <summary>
    /// Eight sources let up to eight effects play at once.
    /// </summary>
    readonly AudioSource[] seAudioSources = new AudioSource[8];

    void Awake()
    {
      instance = this;
      bgmAudioSource = gameObject.AddComponent<AudioSource>();

      for (int i = 0; i < seAudioSources.Length; i++)
      {
        seAudioSources[i] = gameObject.AddComponent<AudioSource>();
      }
    }

    public static void PlayBGM(BGMType type)
    {
      instance.OnPlayBGM(type);
    }

    void OnPlayBGM(BGMType type)
    {
      AudioClip clip = null;
      switch (type)
      {
        case BGMType.Main:
          clip = mainBGM;
          break;
        case BGMType.Game:
          // Random.Range with ints excludes the maximum, so any index from 0 to Length-1 can come
          // up; an empty array throws.
          clip = gameBGM[UnityEngine.Random.Range(0, gameBGM.Length)];
          break;
        case BGMType.Clear:
          // Clear stops the music rather than playing a clip.
          OnStopBGM();
          return;
        default:
          break;
      }

      // Returns when the same clip is already playing, so a repeated call doesn't restart it; a
      // new random Game pick that matches the current clip also keeps playing.
      if (bgmAudioSource.clip == clip && bgmAudioSource.isPlaying)
      {
        return;
      }
        
      bgmAudioSource.clip = clip;
      bgmAudioSource.loop = true;
      bgmAudioSource.Play();
    }

    public static void StopBGM()
    {
      instance.OnStopBGM();
    }

    void OnStopBGM()
    {
      bgmAudioSource.Stop();
    }

    public static void PlaySE(SEType type)
    {
      instance.OnPlaySE(type);
    }

    void OnPlaySE(SEType type)
    {
      AudioClip clip = null;
      switch (type)
      {
        case SEType.Select:
          clip = selectSE;
          break;
        case SEType.ConnectOne:
          clip = connectOneSE;
          break;
        case SEType.ConnectAll:
          clip = connectAllSE;
          break;
        case SEType.Hint:
          clip = hintSE;
          break;
      }

      // The first idle source plays the clip; if all eight are busy, this effect is dropped.
      foreach (var source in seAudioSources)
      {
        if (source.isPlaying)
        {
          continue;
        }
        source.clip = clip;
        source.Play();
        break;
      }
    }

    public static void SetVolume(float volume)
    {
      instance.bgmAudioSource.volume = volume;
      for (int i = 0; i < instance.seAudioSources.Length; i++)
      {
        instance.seAudioSources[i].volume = volume;
      }
    }

    public static void FadeVolume(float volume, float duration = 1.0f)
    {
      // DOFade tweens each source's volume over duration seconds, music and effects together;
      // SetVolume sets the same value at once.
      instance.bgmAudioSource.DOFade(volume, duration);
      for (int i = 0; i < instance.seAudioSources.Length; i++)
      {
        instance.seAudioSources[i].DOFade(volume, duration);
      }
    }
  }
}
