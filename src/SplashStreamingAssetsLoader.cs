/*
 * Walks a directory tree depth-first, subfolders before each folder's own files, loading every
 * .bytes file as an asset bundle through the WWW cache at version 1; a failure is logged and the
 * walk goes on.
 */
using UnityEngine;
using System;
using System.IO;

public class SplashStreamingAssetsLoader : MonoBehaviour {

void Start () {
        LoadDirectoryAssets(new DirectoryInfo(Application.streamingAssetsPath));
    }

    private void LoadDirectoryAssets(DirectoryInfo dir) {
        DirectoryInfo[] dirs = dir.GetDirectories();
        for (int i = 0; i < dirs.Length; i++) {
            LoadDirectoryAssets(dirs[i]);
        }

        FileInfo[] files = dir.GetFiles();
        for (int i = 0; i < files.Length; i++) {
            if (files[i].FullName.EndsWith(".bytes")) {
                string path = "file://" + files[i].FullName;
                try {
                    WWW www = WWW.LoadFromCacheOrDownload(path, 1);
                    // Unload(false) frees the bundle but keeps objects already loaded from it.
                    www.assetBundle.Unload(false);
                }
                catch (Exception e) {
                    Debug.LogError(path + " - " + e.ToString());
                }
            }
        }
    }
}
