/*
 * Stops the loading-scene music and, for some languages, switches on the intro's GUI and subtitle
 * objects and queues the intro subtitle lines.
 */
using UnityEngine;

public class LocalizeIntroSubtitle : MonoBehaviour {

    public void Localize()
    {
        // first, stop the music
        GameObject background = GameObject.Find("Background");
        if (background)
        {
            LoadingSceneScript ls = background.GetComponent<LoadingSceneScript>();
            if (ls)
            {
                ls.StopMusic();
            }
        }

        // The code comes from PersistentScript, while Application.systemLanguage is the device's
        // own setting; the English test compares the two.
        string systemLanguage = PersistentScript.GetStaticSystemLanguage();
        bool theLanguageIsEnglish = systemLanguage.Equals("EN");
        bool theLanguageIsGerman = systemLanguage.Equals("DE");
        bool theLanguageIsSpanish = systemLanguage.Equals("ES");
        bool theLanguageIsFrench = systemLanguage.Equals("FR");
        bool theLanguageIsItalian = systemLanguage.Equals("IT");

        // English shows subtitles when the device language isn't English, and German only when
        // VolumeSound is below 1. In either language, a low volume turns them on.
        if (theLanguageIsEnglish || theLanguageIsGerman)
        {
            if ((theLanguageIsEnglish && Application.systemLanguage != SystemLanguage.English) || PersistentScript.VolumeSound < 1)
            {
                EnableGUI();
                // Each branch queues the same lines: a blank line, then four text-file lines, with
                // durations of 5, 5, 5, 10 and 7 seconds.
                NCGUI.PushSubtitleLine(" ", 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4639), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4640), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4641), 10f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4642), 7f);
            }
        }
        else
        {
            // Spanish, French and Italian always get subtitles; any other code gets none.
            if (theLanguageIsSpanish)
            {
                EnableGUI();
                NCGUI.PushSubtitleLine(" ", 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4639), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4640), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4641), 10f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4642), 7f);
            }
            else if (theLanguageIsFrench)
            {
                EnableGUI();
                NCGUI.PushSubtitleLine(" ", 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4639), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4640), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4641), 10f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4642), 7f);
            }
            else if (theLanguageIsItalian)
            {
                EnableGUI();
                NCGUI.PushSubtitleLine(" ", 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4639), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4640), 5f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4641), 10f);
                NCGUI.PushSubtitleLine(FileLoader.GetLineContent(4642), 7f);
            }
        }
    }

    /// <summary>
    /// Switches on the GUI and subtitle objects that the intro's SequenceManager hands back. It
    /// does nothing if the handler object is missing, and skips any object that comes back null.
    /// </summary>
    void EnableGUI()
    {
        GameObject nco = null;
        GameObject sss = null;

        GameObject theSH = GameObject.Find("SequenceHandlerFor:IntroSequence");
        if (theSH)
        {
            SequenceManager sm = theSH.GetComponent<SequenceManager>();

            if (sm)
            {
                nco = sm.GetNCGUIObject();
                sss = sm.GetSubs();
            }
        }

        if (nco != null)
        {
            nco.SetActive(true);
        }

        if (sss != null)
        {
            sss.SetActive(true);
        }
    }
}
