/*
 * Shows one button out of a serialized array according to the application language: index 1 when
 * the language starts with "es", index 0 otherwise, and every other button is deactivated. Start
 * does this once, and changeSpriteLenguage repeats the same steps so a later language change can
 * be shown.
 */
using UnityEngine;

public class ButtonLenguageSelector : MonoBehaviour
{

    [SerializeField]
    private GameObject[] _buttons;

    private int idioma;

    // Use this for initialization
    void Start()
    {
        string systemLanguage = BxAds.GetInstance().GetApplicationLanguaje();
        if (systemLanguage.Length < 2)
        {
            systemLanguage = "en";
        }
        else
        {
            // Only the two-letter prefix is compared, so "es-MX" selects index 1; values shorter
            // than two characters fall back to "en" and index 0.
            systemLanguage = systemLanguage.Substring(0, 2);
        }

        if (systemLanguage == "es")
        {
            idioma = 1;
        }
        else
        {
            idioma = 0;
        }

        for (int i = 0; i < _buttons.Length; i++)
        {
            if (i == idioma)
            {
                // With fewer than two buttons and a Spanish language, no button ends up active.
                _buttons[i].SetActive(true);
            }
            else
            {
                _buttons[i].SetActive(false);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
    }


    public void changeSpriteLenguage()
    {
        Debug.Log("se ejecuto el sprite changer de lenguage");
        string systemLanguage = BxAds.GetInstance().GetApplicationLanguaje();
        if (systemLanguage.Length < 2)
        {
            systemLanguage = "en";
        }
        else
        {
            systemLanguage = systemLanguage.Substring(0, 2);
        }
        if (systemLanguage == "es")
        {
            idioma = 1;
        }
        else
        {
            idioma = 0;
        }

        for (int i = 0; i < _buttons.Length; i++)
        {
            if (i == idioma)
            {
                _buttons[i].SetActive(true);
            }
            else
            {
                _buttons[i].SetActive(false);
            }
        }
    }
}
