/*
 * Walks a directory tree, each subfolder's walk started before the folder's own files, loading every
 * .bytes file as an asset bundle through the WWW cache at version 1; each bundle is read once its
 * request is done, a failure is logged and the walk goes on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class SplashStreamingAssetsLoader : MonoBehaviour {

void Start () {
        StartCoroutine(LoadDirectoryAssets(new DirectoryInfo(Application.streamingAssetsPath)));
    }

    private IEnumerator LoadDirectoryAssets(DirectoryInfo dir) {
        DirectoryInfo[] dirs = dir.GetDirectories();
        for (int i = 0; i < dirs.Length; i++) {
            StartCoroutine(LoadDirectoryAssets(dirs[i]));
        }

        FileInfo[] files = dir.GetFiles();
        for (int i = 0; i < files.Length; i++) {
            if (files[i].FullName.EndsWith(".bytes")) {
                string path = "file://" + files[i].FullName;
                WWW www = WWW.LoadFromCacheOrDownload(path, 1);
                while (!www.isDone) {
                    yield return null;
                }
                try {
                    // Unload(false) frees the bundle but keeps objects already loaded from it.
                    www.assetBundle.Unload(false);
                }
                catch (Exception e) {
                    Debug.LogError(path + " - " + e.ToString());
                }
                www.Dispose();
            }
        }
    }
}
