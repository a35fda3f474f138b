using UnityEngine;


#region
/// <summary>
/// Classe que guarda os prefabs a serem instanciados nos jogos
/// </summary>
#endregion
public class PrefabsList : MonoBehaviour {

    #region
    /// <summary>
    /// array que guarda as ruas usadas no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Street;

    #region
    /// <summary>
    /// array que guarda as ruas com cruzamento usadas no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] StreetIntersection;

    #region
    /// <summary>
    /// array que guarda as skaters usadas no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Skater;

    #region
    /// <summary>
    /// onbjeto que guarda a skater usada no tutorial
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject SkaterTutorial;

    #region
    /// <summary>
    /// array que guarda as skates usadas no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Skateboards;

    #region
    /// <summary>
    /// Array que guarda os GUIs usados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Gui;

    #region
    /// <summary>
    /// array que guarda as obstáculos usados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Obstacles;

    #region
    /// <summary>
    /// array que guarda os obstáculos para fase difícil utilizados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] ObstaclesHard;

    #region
    /// <summary>
    /// array que guarda os obstáculos interativos utilizados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] ObstaclesInteractive;

    #region
    /// <summary>
    /// array que guarda os obstáculos interativos fase difícil utilizados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] ObstaclesInteractiveHard;

    #region
    /// <summary>
    /// array que guarda os obstáculos de skatepark utilizados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] ObstaclesSkatepark;

    #region
    /// <summary>
    /// array que guarda os carros utilizados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] Cars;

    #region
    /// <summary>
    /// campo que guarda a coin utilizada no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject Coin;

    #region
    /// <summary>
    /// campo que guarda o Iman utilizado no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject Iman;

    #region
    /// <summary>
    /// campo que guarda o Multiplicador utilizado no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject Multiplicador;

    #region
    /// <summary>
    /// campo que guarda a Key utilizada no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject Key;

    #region
    /// <summary>
    /// Campo que guarda o obstaculo para pular
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject ObstacleToJump;
    #region
    /// <summary>
    /// campo que guarda o obstáculo para abaixar
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject ObstacleToDuck;
    #region
    /// <summary>
    /// Campo que guarda o obstáculo para grindar
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject ObstacleToFisty;
    #region
    /// <summary>
    /// campo que guarda o obstáculo para pular sobre ou realizar um tricks
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject ObstacleToJumpTrick;
    #region
    /// <summary>
    /// array que guarda os obstáculos do tutorial usados no jogo
    /// </summary>
    #endregion
    [SerializeField]
    private GameObject[] ObstaclesTutorial;
    #region
    /// <summary>
    /// Materiais das Prancheb
    /// </summary>
    #endregion
    [SerializeField]
    private Material[] BoardMaterials;

	
    #region
    // Use this for initialization 
    #endregion
	void Start () {
        // Kept across scene loads. The spawners look this object up by the name "PrefabsList", so
        // renaming it breaks them.
        DontDestroyOnLoad(gameObject);
    }
    #region
    // Update is called once per frame
    #endregion
    void Update () {

	}

    #region
    /// <summary>
    /// função que recebe o tipo da skater e retorna o prefab da skater correspondente
    /// </summary>
    /// <param name="pType">
    /// Tipo da Skate que será retornado o prefab
    /// </param>
    /// <returns>
    /// Retorna o GameObject correspondente ao parâmetro passado
    /// </returns>
    #endregion
    public GameObject getSkater(eSkaterType pType)
    {
        // Stays null when no prefab has the requested type.
        GameObject skater = null;
        foreach (GameObject sk8 in Skater)
        {
            // Every entry in Skater must carry a Skater component or this throws. When several
            // share the type, the last one in the array wins.
            if (sk8.GetComponent < Skater>()._skaterType == pType)
                    skater = sk8;
        }

        return skater;
    }

    #region
    /// <summary>
    /// função que recebe o tipo da skate e retorna o prefab da skate correspondente
    /// </summary>
    /// <param name="pType">
    /// Tipo da Skate que será retornado o prefab
    /// </param>
    /// <returns>
    /// Retorna o GameObject correspondente ao parâmetro passado
    /// </returns>
    #endregion
    public GameObject getSkateboard(eSkateboardType pType)
    {
        // Stays null when no board has the requested type.
        GameObject skateboard = null;
        foreach (GameObject board in Skateboards)
        {
            // Every entry must carry a Skateboard component. With duplicate types the last match
            // is returned.
            if (board.GetComponent<Skateboard>()._skateboardType == pType)
                skateboard = board;
        }
        
        return skateboard;
    }

    #region
    /// <summary>
    /// função que retorna o prefab da skater para o tutorial
    /// </summary>
    /// <returns>
    /// Retorna o prefab do skater usado no tutorial
    /// </returns>
    #endregion
    public GameObject getSkaterTutorial()
    {
        return SkaterTutorial;
    }

    #region
    /// <summary>
    /// Função que retorna uma rua basica
    /// </summary>
    /// <returns>
    /// Retorna o GameObject de uma rua basica
    /// </returns>
    #endregion
    public GameObject getStreet(int i)
    {
        // i must lie between 0 and getStreetsCount() minus 1.
        return Street[i];
    }


    #region
    /// <summary>
    /// Função que retorna uma rua basica com cruzamento
    /// </summary>
    /// <returns>
    /// Retorna o GameObject de uma rua basica com cruzamento
    /// </returns>
    #endregion
    public GameObject getStreetIntersection(int i)
    {
        // Indexed on its own; its range is not tied to getStreetsCount.
        return StreetIntersection[i];
    }
    

    #region
    /// <summary>
    /// Função que retorna o número de ruas basicas
    /// </summary>
    /// <returns>
    /// Retorna o número de ruas basicas
    /// </returns>
    #endregion
    public int getStreetsCount()
    {
        return Street.Length;
    }
   


    #region
    /// <summary>
    /// Retorna um obstáculo qualquer
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer
    /// </returns>
    #endregion
    public GameObject getObstacle()
    {
        // The int overload of Random.Range excludes the upper bound, so every index is reachable.
        // An empty array throws here.
        return Obstacles[Random.Range(0, Obstacles.Length)];
    }

    #region
    /// <summary>
    /// Retorna um obstáculo qualquer de fase difícil
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer de fase difícil
    /// </returns>
    #endregion
    public GameObject getObstacleHard()
    {
        // The same rule holds for the random getters below: a uniform pick from an array that must
        // not be empty.
        return ObstaclesHard[Random.Range(0, ObstaclesHard.Length)];
    }

    #region
    /// <summary>
    /// Retorna um obstáculo qualquer interativo
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer interativo
    /// </returns>
    #endregion
    public GameObject getObstacleInteractive()
    {
        return ObstaclesInteractive[Random.Range(0, ObstaclesInteractive.Length)];
    }

    #region
    /// <summary>
    /// Retorna um obstáculo qualquer interativo de fase difícil
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer interativo de fase difícil
    /// </returns>
    #endregion
    public GameObject getObstacleInteractiveHard()
    {
        return ObstaclesInteractiveHard[Random.Range(0, ObstaclesInteractiveHard.Length)];
    }

    #region
    /// <summary>
    /// Retorna um obstáculo qualquer tipo skatepark
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer tipo skatepark
    /// </returns>
    #endregion
    public GameObject getObstacleSkatepark()
    {
        return ObstaclesSkatepark[Random.Range(0, ObstaclesSkatepark.Length)];
    }

    #region
    /// <summary>
    /// Retorna um carro qualquer
    /// </summary>
    /// <returns>
    /// Retorna um carro qualquer
    /// </returns>
    #endregion
    public GameObject getCar()
    {
        return Cars[Random.Range(0, Cars.Length)];
    }
    



    #region
    /// <summary>
    /// Retorna uma Coin
    /// </summary>
    /// <returns>
    /// Retorna uma Coin
    /// </returns>
    #endregion
    public GameObject getCoin()
    {
        return Coin;
    }

    #region
    /// <summary>
    /// Retorna um imã
    /// </summary>
    /// <returns>
    /// Retorna um imã
    /// </returns>
    #endregion
    public GameObject getIman()
    {
        return Iman;
    }

    #region
    /// <summary>
    /// Retorna um multiplicador
    /// </summary>
    /// <returns>
    /// Retorna um multiplicador
    /// </returns>
    #endregion
    public GameObject getMultiplicador()
    {
        return Multiplicador;
    }

    #region
    /// <summary>
    /// Retorna uma chave
    /// </summary>
    /// <returns>
    /// Retorna uma chave
    /// </returns>
    #endregion
    public GameObject getKey()
    {
        return Key;
    }


    #region
    /// <summary>
    /// Retorna o obstáculo para grindar
    /// </summary>
    /// <returns>
    /// Retorna o obstáculo para grindar
    /// </returns>
    #endregion
    public GameObject getGrind()
    {
        // Returns the grind obstacle, held in the field named ObstacleToFisty.
        return ObstacleToFisty;
    }
    #region
    /// <summary>
    /// Retorna o obstáculo para abaixar
    /// </summary>
    /// <returns>
    /// Retorna o obstáculo para abaixar
    /// </returns>
    #endregion
    public GameObject getObstacleToDuck()
    {
        return ObstacleToDuck;
    }

    #region
    /// <summary>
    /// Retorna o obstáculo para pular
    /// </summary>
    /// <returns>
    /// Retorna o obstáculo para pular
    /// </returns>
    #endregion
    public GameObject getObstacleToJump()
    {
        return ObstacleToJump;
    }

    #region
    /// <summary>
    /// Retorna um obstáculo qualquer do tutorial
    /// </summary>
    /// <returns>
    /// Retorna um obstáculo qualquer do tutorial
    /// </returns>
    #endregion
    public GameObject getObstacleTutorial()
    {
        // Uniform pick from the tutorial obstacles; the array must not be empty.
        return ObstaclesTutorial[Random.Range(0, ObstaclesTutorial.Length)];
    }
    #region
    /// <summary>
    /// Retorna o obstáculo para pular sobre ou realizar um trick
    /// </summary>
    /// <returns>
    /// Retorna o obstáculo para pular sobre ou realizar um trick
    /// </returns>
    #endregion
    public GameObject getObstacleToJumpTrick()
    {
        return ObstacleToJumpTrick;
    }


    #region
    /// <summary>
    /// Função que retorna um GUI de análoga ao parâmetro
    /// </summary>
    /// <param name="pName">
    /// Nome do GUI que será retornado
    /// </param>
    /// <returns>
    /// Retorna o GameObject do GUI referente à como o parâmetro pass
    /// </returns>
    #endregion
    public GameObject getGui(string pName)
    {
        // Stays null when no GUI has that name.
        GameObject gi = null;
        foreach (GameObject gui in Gui)
        {
            // Compares the GameObject name with ordinal, case-sensitive equality. With duplicate
            // names the last one wins.
            if (gui.name == pName)
                gi = gui;
        }

        return gi;
    }

    #region
    /// <summary>
    /// Retorna um material de uma prancha
    /// </summary>
    /// <returns>
    /// Retorna o material da prancha
    /// </returns>
    #endregion
    public Material getBoardMaterial(int pMaterial)
    {
        // An empty slot falls back to the first material. An index outside the array throws before
        // the null check.
        if (BoardMaterials[pMaterial] != null)
            return BoardMaterials[pMaterial];

        return BoardMaterials[0];
    }
}
