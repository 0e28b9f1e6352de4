/*
 * Keeps the settings panel in step with UIManager's static settings. Awake shows the stored
 * quality on the two option sprites and loads the music and sound volumes into the sliders.
 * ChangeLang and SetQuality pick a value from the clicked object's name and write it back to
 * UIManager.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

    public UISprite[] lang;
    public UISprite[] qualityOption;
    public UISlider[] musicSlider;
    public LangSwitcher[] switcher;

    void Awake()
    {
        if (UIManager.currentLang == "Chinese")
        {

        }
        else if (UIManager.currentLang == "English")
        {

        }


        // Only quality values 0 and 1 are handled. Any other value leaves both sprites in their
        // current state.
        if (UIManager.gameQuality == 0)
        {
            qualityOption[0].enabled = true;
            qualityOption[1].enabled = false;
        }
        else if (UIManager.gameQuality == 1)
        {
            qualityOption[0].enabled = false;
            qualityOption[1].enabled = true;
        }
        musicSlider[0].sliderValue = UIManager.MusicVulome;
        musicSlider[1].sliderValue = UIManager.SoundVulome;
    }

    void ChangeLang(GameObject obj)
    {
        if (obj.name == "Chinese")
        {
            UIManager.currentLang = "Chinese";
        }
        else if (obj.name == "English")
        {
            UIManager.currentLang = "English";
        }
        // Every LangSwitcher's Change is called after currentLang is set, even when the clicked
        // name matched neither language.
        for (int i = 0; i < switcher.Length; i++)
        {
            switcher[i].Change();
        }
    }

    void SetQuality(GameObject obj)
    {
        // "High" maps to quality 0 and sprite 0, and "Low" to quality 1 and sprite 1, matching the
        // mapping Awake reads.
        if (obj.name == "High")
        {
            qualityOption[0].enabled = true;
            qualityOption[1].enabled = false;
            UIManager.gameQuality = 0;
        }
        else if (obj.name == "Low")
        {
            qualityOption[0].enabled = false;
            qualityOption[1].enabled = true;
            UIManager.gameQuality = 1;
        }
    }
}
