/*
 * Settles graphics quality at startup and then hands off to the loading scene. Awake sets frame
 * rate and sleep options, can wipe saved data in debug builds, and runs SelectAutomaticQuality
 * only when the configured level index is 6. LoadScene, started half a second after Start, pauses
 * audio and loads the "Loading" scene asynchronously.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class SplashController : MonoBehaviour {
    private Int32 overallQuality = 6;
    public bool resetPlayerPrefs;

    void Awake() {
        // Target scene stored on LoadingScene before the "Loading" scene is opened in LoadScene.
        LoadingScene.SceneToLoad = "MenuScene";

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // Needs both the inspector flag and a debug build, so release builds never clear
        // preferences or the cache.
        if (resetPlayerPrefs && Debug.isDebugBuild) {
            PlayerPrefs.DeleteAll();
            Caching.CleanCache();
        }

        overallQuality = QualitySettings.GetQualityLevel();
        if (overallQuality == 6) // free choice
        {
            SelectAutomaticQuality();
        }

        // Mobile and ARM players lose anti-aliasing, and the current level is re-applied with
        // expensive changes allowed.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.WP8Player ||
            Application.platform == RuntimePlatform.MetroPlayerARM
            ) {
            QualitySettings.antiAliasing = 0;
            QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel(), true);
        }
    }


    void SelectAutomaticQuality() {
        overallQuality = QualitySettings.GetQualityLevel();
        // Snapshot taken before any change, restored below if the chosen level equals the current
        // one.
        float prevShadowDist = QualitySettings.shadowDistance;
        int prevMasterTextureLimit = QualitySettings.masterTextureLimit;
        bool prevAnisotropicFiltering = QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable;

        int shaderLevel = SystemInfo.graphicsShaderLevel;
        // Memory left after graphics memory, in megabytes; under 512 the score halves, otherwise
        // it doubles.
        int ram = SystemInfo.systemMemorySize - SystemInfo.graphicsMemorySize;
        int processorCount = SystemInfo.processorCount;

        int bench;
        if (shaderLevel < 10) {
            bench = 1000;
        }
        else if (shaderLevel < 20) {
            bench = 1300;
        }
        else if (shaderLevel < 30) {
            bench = 2000;
        }
        else {
            bench = 3000; // win/mac
        }
        if (processorCount >= 6) {
            bench = bench * 3; // new pc?
        }
        else if (processorCount >= 3) {
            bench = bench * 2; // high-end
        }
        if (ram < 512) // on shared ram, see how much is left to rendering
        {
            bench = bench / 2;
        }
        else {
            bench = bench * 2;
        }

        int w = Screen.width;
        int h = Screen.height;

        // At 1920x1080, (2073600 + 120000) * 0.00003 gives q of about 65.8.
        float q = ((w * h) + 120000) * 0.00003f;

        float[] slots = new float[] { 5, 30, 80, 130, 200, 320 };

        int i = 0;
        int fantasticPosSlot = -1;
        for (int k = 0; k < QualitySettings.names.Length; k++) {
            if (QualitySettings.names[k].ToLower().Trim() == "fantastic") {
                fantasticPosSlot = k;
                break;
            }
        }

        // Climbs while the score beats the next slot times q, stopping at the "fantastic" index,
        // or at 0 if no level has that name. With q 65.8 and score 12000 (shader level 30, four
        // cores, ample memory), 1974, 5265 and 8555 are passed but 13162 is not, giving level 3.
        for (; i < fantasticPosSlot && bench > q * slots[i + 1]; i++) {
        }

        overallQuality = i;

        if (QualitySettings.GetQualityLevel() != overallQuality) {
            QualitySettings.SetQualityLevel(overallQuality);
        }
        else {
            // gets overriden by setquality..
            if (QualitySettings.shadowDistance != prevShadowDist) {
                QualitySettings.shadowDistance = prevShadowDist;
            }
            if (QualitySettings.masterTextureLimit != prevMasterTextureLimit) {
                QualitySettings.masterTextureLimit = prevMasterTextureLimit;
            }
            // Re-forced if it was forced before; otherwise disabled below level 2 and enabled from
            // level 2 up.
            if ((QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable) != prevAnisotropicFiltering) {
                if (prevAnisotropicFiltering) {
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                }
                else {
                    if (overallQuality < 2) {
                        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                    }
                    else {
                        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                    }
                }
            }
        }
    }

    void Start() {

        Invoke("CallScene", .5f);
    }

    void CallScene() {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene() {
        AudioListener.pause = true;

        AsyncOperation asyncOp = Application.LoadLevelAsync("Loading");
        while (!asyncOp.isDone) {
            yield return null;
        }
        yield return asyncOp;
    }
}
