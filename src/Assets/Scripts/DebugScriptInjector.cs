/*
 * Handles a debug start-up: it keeps itself and Immortalise alive across scene loads, stores
 * initialSceneIndex as "currentLevel" and loads "00 LoadingScene". GUITestMode instead skips that
 * setup and lets Update show OverlayTestTarget once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugScriptInjector : MonoBehaviour {

    public int initialSceneIndex;

    private bool initialSetup;
    public bool GUITestMode;

    public GameObject GUITestSpeakTarget;
    public NCGUIOverlay OverlayTestTarget;

    public GameObject Immortalise;

    public GameObject DisableThis;

    void Start()
    {
        if (DisableThis)
        {
            DisableThis.SetActive(false);
        }

        // GUITestMode at Start skips persistence and the scene jump entirely.
        if (!initialSetup && !GUITestMode)
        {
            DontDestroyOnLoad(gameObject);
            if (Immortalise)
            {
                DontDestroyOnLoad(Immortalise);
            }

            initialSetup = true;

            // A negative initialSceneIndex means no jump; it is set to -1 before loading so the
            // jump is made once.
            if (initialSceneIndex > -1)
            {
                int tempIndex = initialSceneIndex;
                initialSceneIndex = -1;
                NCPlayerPrefs.SetInt("currentLevel", tempIndex);
                Application.LoadLevel("00 LoadingScene");
            }
        }
    }

    void Update()
    {
        if (GUITestMode)
        {
            // Clearing the flag and both targets makes the test act on a single frame.
            GUITestMode = false;

            if (GUITestSpeakTarget)
            {
                GUITestSpeakTarget = null;
            }

            if (OverlayTestTarget)
            {
                NCGUI.InstantiateOverlay(OverlayTestTarget);
                OverlayTestTarget = null;
            }
        }
    }

}
