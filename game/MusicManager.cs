/*
 * Plays the menu music, an intro clip, and two game layers that are crossfaded, and applies the
 * shared sound on/off setting to all four sources. PlayStartGame plays the intro and queues
 * PlayGame to run after the clip's length. Each play call first stops everything and cancels that
 * pending callback. SwitchGameSound swaps which game layer can be heard.
 */
using UnityEngine;
using DG.Tweening;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Awake fills this only when it is empty, so the first instance keeps the slot.
    /// </summary>
    public static MusicManager instance;

    public AudioSource menuSource;
    public AudioSource startGameSource;
    public AudioSource gameInSource;
    public AudioSource gameOutSource;

    public float gameMaxVolume = 1f;
    public float gameDrawingVolume = 0.3f;

    private bool m_soundEnabled = true;
    private Sequence startGameSequence;
    public bool SoundsEnabled
    {
        get { return m_soundEnabled; }
        set
        {
            m_soundEnabled = value;
            menuSource.mute = !value;
            startGameSource.mute = !value;
            gameInSource.mute = !value;
            gameOutSource.mute = !value;
            // Muting alone does not stop playback, so each source is also paused when sound is
            // turned off and unpaused when it is turned back on.
            AudioSource[] allSources = new AudioSource[] { menuSource, startGameSource, gameInSource, gameOutSource };
            for (int currentSource = 0; currentSource < allSources.Length; currentSource++)
            {
                if (!value)
                {
                    if (allSources[currentSource].isPlaying)
                    {
                        allSources[currentSource].Pause();
                    }
                }
                else
                {
                    allSources[currentSource].UnPause();
                }
            }
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Start reads the setting from SoundManager, so the sources start muted or not to match
        // it.
        SoundsEnabled = SoundManager.Instance.SoundsEnabled;
    }

    public void StopAllSounds()
    {
        // Killing the sequence without completing it keeps a pending PlayGame callback from
        // firing.
        if (startGameSequence != null) startGameSequence.Kill(false);
        menuSource.Stop();
        startGameSource.Stop();
        gameInSource.Stop();
        gameOutSource.Stop();
    }

    public void PlayMenu()
    {
        StopAllSounds();
        menuSource.Play();
    }

    public void PlayStartGame()
    {
        StopAllSounds();
        startGameSource.Play();
        startGameSequence = DOTween.Sequence();
        // The game layers begin only after the intro clip's full length has elapsed, unless the
        // music changes before.
        startGameSequence.AppendInterval(startGameSource.clip.length).AppendCallback(PlayGame);
    }

    public void PlayGame()
    {
        // Both layers start together so they stay in sync, and the out layer stays silent until
        // the first switch.
        gameOutSource.volume = 0f;
        gameInSource.volume = gameMaxVolume;
        gameOutSource.Play();
        gameInSource.Play();
    }

    public void SwitchGameSound()
    {
        // Each layer fades over 0.1 s. A silent layer rises to its target and any other layer
        // falls to 0. Right after PlayGame, for example, the out layer goes from 0 to 0.3 and the
        // in layer from 1 to 0.
        DOTween.To(() => gameOutSource.volume, x => {gameOutSource.volume = x; }, gameOutSource.volume == 0f ? gameDrawingVolume : 0f, 0.1f);
        DOTween.To(() => gameInSource.volume, x => { gameInSource.volume = x; }, gameInSource.volume == 0f ? gameMaxVolume : 0f, 0.1f);
    }
}
