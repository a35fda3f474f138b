using UnityEngine;


#region
/// <summary>
/// Classe que representa a barra de níveis de atualização
/// </summary>
#endregion
public class UpgradeLevelBar : MonoBehaviour {

    #region
    /// <summary>
    /// Campo que guarda as barrinhas de utilização do HUD
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] _levels;
    
    #region
    /// <summary>
    /// Campo que guarda o texto de amostra do valor da propriedade
    /// </summary>
    #endregion
    [SerializeField]
    private TextMesh _valor;
    
    #region
    /// <summary>
    /// Campo que guarda a imagem mostrada quando o nível máximo é alcançado
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject _upgraded;

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    #region
    /// <summary>
    /// Função que seta as barrinhas que serão mostradas, bem como o valor do texto da amostra
    /// </summary>
    /// <param name="pLevel">
    /// Número de inteiro que será o nível da barra
    /// </param>
    /// <param name="pValor">
    /// Valor de float a ser passado para o texto da amostra
    /// </param>
    #endregion
    public void setLevel(int pLevel, float pValor)
    {
        // Bars with an index below pLevel are shown, so pLevel 2 on a five-bar array shows bars 0
        // and 1. Zero or less hides them all.
        for (int i = 0; i < _levels.Length; i++)
        {
            _levels[i].SetActive(i < pLevel);
        }

        // The max-level image appears only when pLevel equals the bar count exactly, not when it
        // goes past it.
        _upgraded.SetActive(_levels.Length == pLevel);

        // "n0" rounds to a whole number with the current culture's group separators, so 1234.6
        // reads 1,235 under English.
        _valor.text = pValor.ToString("n0");
    }
}
