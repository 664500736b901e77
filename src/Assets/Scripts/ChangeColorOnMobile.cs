/*
 * On touch platforms, replaces the normal colour of this object's Button with ToChangeTo at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColorOnMobile : MonoBehaviour {

    public Color ToChangeTo;

    void Start()
    {
        bool isMobile = PersistentScript.TouchPlatform;
        if (isMobile)
        {
            Button tempBut = gameObject.GetComponent<Button>();
            if (tempBut)
            {
                // ColorBlock is a struct, so it is copied, edited and assigned back.
                ColorBlock tempCBlock = tempBut.colors;
                tempCBlock.normalColor = ToChangeTo;
                tempBut.colors = tempCBlock;
            }
        }
    }

}
