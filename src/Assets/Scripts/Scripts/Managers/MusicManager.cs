using UnityEngine;

/// <summary>
/// Plays the menu clip, or cycles through the in-game clips, on this object's AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour {

    #region
    /// <summary>
    /// campo que guarda as músicas de fundo do menu
    /// </summary>
    #endregion

    [SerializeField]
    private AudioClip MenuMusic;

    #region
    /// <summary>
    /// campo que guarda as músicas de fundo do In Game
    /// </summary>
    #endregion
    [SerializeField]
    private AudioClip[] IngameMusic;

    #region
    /// <summary>
    /// campo que guarda o indice de distribuição de músicas
    /// </summary>
    #endregion
    private int indiceIngameMusic;


    // Use this for initialization
    void Start () {

        // Kept across scene loads so the music carries on while scenes change.
        DontDestroyOnLoad(gameObject);

        //ao criar a gui é setada a música padrão, a do menu
        indiceIngameMusic = 0;
        // Playback starts before the sound setting is read, so with sound off the clip still
        // plays, only at volume zero.
        setMenuMusic();

        //caso som esteja desabilitado, ele desabilita
        if(!Configuration.Instance.getSound())
            audio.volume = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

    #region
    /// <summary>
    /// Função que seta a música para o modo inGame
    /// </summary>
    #endregion
    public void setInGameMusic()
    {
        // Throws when IngameMusic is empty. Each call plays the next clip in order and wraps to
        // the first after the last.
        audio.clip = IngameMusic[indiceIngameMusic];
        audio.Play();
        indiceIngameMusic++;
        //casa tenha alcançado o final da array, ele volta para o primeiro indice
        if(indiceIngameMusic == IngameMusic.Length)
            indiceIngameMusic = 0;

    }

    
    #region
    /// <summary>
    /// Função que seta a música para o modo menu
    /// </summary>
    #endregion
    public void setMenuMusic()
    {
        audio.clip = MenuMusic;
        audio.Play();
    }

    #region
    /// <summary>
    /// Função que define se a música irá tocar ou não
    /// </summary>
    /// <param name="pValue">
    /// Recebe um booleano pra seter o estado do som
    /// </param>
    #endregion
    public void setEnabled(bool pValue)
    {
        // Only mutes or restores full volume; the clip keeps playing either way.
        if(pValue)
            audio.volume = 1;
        else
            audio.volume = 0;
    }

}
