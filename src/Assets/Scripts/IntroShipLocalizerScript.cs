/*
 * At Start, swaps the English ship sprite for the German, Spanish, French or Italian one to match
 * the language code from PersistentScript; any other code leaves the sprites as they are.
 */
using UnityEngine;

public class IntroShipLocalizerScript : MonoBehaviour {

    GameObject image;
    GameObject imageEN;

	void Start () {

        string currentLang = PersistentScript.GetStaticSystemLanguage();
        imageEN = GameObject.Find("ship_en");

        // With "FR", ship_fr's SpriteRenderer is enabled and ship_en's disabled. The swap needs
        // both objects, so if either isn't found nothing changes.
        if (!currentLang.Equals("EN"))
        {

            if (currentLang.Equals("DE"))
            {
                image = GameObject.Find("ship_de");
                if (image && imageEN)
                {
                    imageEN.GetComponent<SpriteRenderer>().enabled = false;
                    image.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            else if (currentLang.Equals("ES"))
            {
                image = GameObject.Find("ship_es");
                if (image && imageEN)
                {
                    imageEN.GetComponent<SpriteRenderer>().enabled = false;
                    image.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            else if (currentLang.Equals("FR"))
            {
                image = GameObject.Find("ship_fr");
                if (image && imageEN)
                {
                    imageEN.GetComponent<SpriteRenderer>().enabled = false;
                    image.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            else if (currentLang.Equals("IT"))
            {
                image = GameObject.Find("ship_it");
                if (image && imageEN)
                {
                    imageEN.GetComponent<SpriteRenderer>().enabled = false;
                    image.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
        }

    }

}
