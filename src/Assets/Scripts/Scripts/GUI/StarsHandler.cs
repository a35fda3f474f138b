using UnityEngine;


#region
/// <summary>
/// Classe que gerencia aparição de estrelas
/// </summary>
#endregion
public class StarsHandler : MonoBehaviour {

    #region
    /// <summary>
    /// Estrela 1
    /// </summary>
    #endregion
    [SerializeField]
    private SpriteRenderer _star0;
    #region
    /// <summary>
    /// Estrela 2
    /// </summary>
    #endregion
    [SerializeField]
    private SpriteRenderer _star1;
    #region
    /// <summary>
    /// Estrela 3
    /// </summary>
    #endregion
    [SerializeField]
    private SpriteRenderer _star2;
    #region
    /// <summary>
    /// Estrela 4
    /// </summary>
    #endregion
    [SerializeField]
    private SpriteRenderer _star3;
    #region
    /// <summary>
    /// Estrela 5
    /// </summary>
    #endregion
    [SerializeField]
    private SpriteRenderer _star4;

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    #region
    /// <summary>
    /// Função que mostra as estrelas de acordo com o passado
    /// </summary>
    /// <param name="pStars">
    /// Inteiro que representa o número de estrelas a mostrar
    /// </param>
    #endregion
    public void ChangeStars(int pStars)
    {
        // Each branch sets all five renderers, so the result does not depend on what was shown
        // before. Values outside 0 to 5 match no branch and leave the stars as they were.
        if (pStars == 0)
        {
            _star0.enabled = false;
            _star1.enabled = false;
            _star2.enabled = false;
            _star3.enabled = false;
            _star4.enabled = false;
        }

        // Stars light up from _star0 upward, so pStars 3 shows _star0, _star1 and _star2 and hides
        // the other two.
        if (pStars == 1)
        {
            _star0.enabled = true;
            _star1.enabled = false;
            _star2.enabled = false;
            _star3.enabled = false;
            _star4.enabled = false;
        }

        if (pStars == 2)
        {
            _star0.enabled = true;
            _star1.enabled = true;
            _star2.enabled = false;
            _star3.enabled = false;
            _star4.enabled = false;
        }

        if (pStars == 3)
        {
            _star0.enabled = true;
            _star1.enabled = true;
            _star2.enabled = true;
            _star3.enabled = false;
            _star4.enabled = false;
        }

        if (pStars == 4)
        {
            _star0.enabled = true;
            _star1.enabled = true;
            _star2.enabled = true;
            _star3.enabled = true;
            _star4.enabled = false;
        }

        if (pStars == 5)
        {
            _star0.enabled = true;
            _star1.enabled = true;
            _star2.enabled = true;
            _star3.enabled = true;
            _star4.enabled = true;
        }
    }
}
