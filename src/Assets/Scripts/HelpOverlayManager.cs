/*
 * Shows a help overlay loaded from Resources by name, first stopping any active Gui display and
 * hiding its tutorial note when the object tagged "PersistentTag" has a Gui.
 */
using UnityEngine;

public class HelpOverlayManager : MonoBehaviour
{
    public static void ShowHelp(string tutName)
    {
        GameObject topObj = null;

        // topObj is always null here, so the tag search always runs.
        if (topObj == null)
        {
            topObj = GameObject.FindGameObjectWithTag("PersistentTag");
        }

        if (topObj != null)
        {
            Gui guiS = topObj.GetComponent<Gui>();
            if (guiS) {
                if (guiS.GetActiveMode() != Gui.activeMode.Nothing)
                    guiS.StopDisplayOfAnything();

                guiS.HideTutorialNote();
            }

            // Both branches clear the overlay limbo before loading, whether or not a Gui was
            // found.
            NCGUI.PurgeOverlayLimbo();
            NCGUI.LoadAndShowOverlayFromResources(tutName, null);
        }
        else
        {
            NCGUI.PurgeOverlayLimbo();
            NCGUI.LoadAndShowOverlayFromResources(tutName, null);
        }
    }
}
