/*
 * Holds the tutorial progress shared by the guide scripts as static counters, with isDoGuide
 * marking whether a guide run is active. saveGuideData writes each counter to PlayerPrefs under
 * its own field name. readGuideSave loads them back, using 0 when a key is absent. debugSetData
 * pushes them all to 100 and saves.
 */
using UnityEngine;

public class GuideManange : MonoBehaviour {

    public static int guideIndex = 0;
    public static int guide2Index;
    public static int guide3Index;
    public static int guide4Index;
    public static int guide5Index;
    public static int guide6Index;

    public static int guideBurntIndex;
    public static int guideGoldIndex;

    /// <summary>
    /// Not written by saveGuideData.
    /// </summary>
    public static bool isDoGuide;

    
    public static void saveGuideData() {
        Debug.Log("Guide Save !!");
        PlayerPrefs.SetInt("guideIndex", guideIndex);
        PlayerPrefs.SetInt("guide2Index", guide2Index);
        PlayerPrefs.SetInt("guide3Index", guide3Index);
        PlayerPrefs.SetInt("guide4Index", guide4Index);
        PlayerPrefs.SetInt("guide5Index", guide5Index);
        PlayerPrefs.SetInt("guide6Index", guide6Index);
        PlayerPrefs.SetInt("guideBurntIndex", guideBurntIndex);
        PlayerPrefs.SetInt("guideGoldIndex", guideGoldIndex); 
    }

    public static void readGuideSave() {
        guideIndex = PlayerPrefs.GetInt("guideIndex", 0);
        guide2Index = PlayerPrefs.GetInt("guide2Index", 0);
        guide3Index = PlayerPrefs.GetInt("guide3Index", 0);
        guide4Index = PlayerPrefs.GetInt("guide4Index", 0);
        guide5Index = PlayerPrefs.GetInt("guide5Index", 0);
        guide6Index = PlayerPrefs.GetInt("guide6Index", 0);
        guideBurntIndex = PlayerPrefs.GetInt("guideBurntIndex", 0);
        guideGoldIndex = PlayerPrefs.GetInt("guideGoldIndex", 0);
        // A save taken during steps 22 to 24 is read back as 23.
        if (guideIndex >= 22 && guideIndex < 25) 
            guideIndex = 23;

        // FrameworkInit.instance must exist before this runs. With the guide switched off every
        // counter becomes 100, an index none of GuideLobby's cases handles; skipping only the
        // first guide sets just guideIndex.
        if (!FrameworkInit.instance.isShowGuide) {
            guideIndex = 100;
            guide2Index = 100;
            guide3Index = 100;
            guide4Index = 100;
            guide5Index = 100;
            guide6Index = 100;
            guideBurntIndex = 100;
            guideGoldIndex = 100;
        }

        if (FrameworkInit.instance.isSkipGuide1)
            guideIndex = 100;
     }

     public static void debugSetData() {
        guideIndex = 100;
        guide2Index = 100;
        guide3Index = 100;
        guide4Index = 100;
        guide5Index = 100;
        guide6Index = 100;
        guideBurntIndex = 100;
        guideGoldIndex = 100;
        saveGuideData();
     }
}
