/*
 * Copies the card-tracking dataset files from streaming assets into persistent storage, then moves
 * on. Start waits for ExtractObbDatasets to finish before loading the scene at build index 1, so
 * both files exist when that scene starts.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Temporary fix to load dataset files in Unity 4. Must be added to the brol scene with a 1.0 delay.
/// </summary>
public class brolScript : MonoBehaviour {

    public float waitTime = 1.0f;

    // Use this for initialization
    protected IEnumerator Start() {
        yield return StartCoroutine(ExtractObbDatasets());
        Application.LoadLevel(1);
    }

    // For Low Q2 version
    private IEnumerator ExtractObbDatasets() {
        string[] filesInOBB = { "MNM_Image_Targets.dat", "MNM_Image_Targets.xml" };

        foreach (string filename in filesInOBB) {
            string uri = Application.streamingAssetsPath + "/QCAR/" + filename;
            string outputFilePath = Application.persistentDataPath + "/QCAR/" + filename;

            if (!Directory.Exists(Path.GetDirectoryName(outputFilePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
            }

            // WWW is used because on Android the streaming assets are packed inside the
            // application archive and cannot be read with File APIs.
            WWW www = new WWW(uri);
            yield return www;

            Save(www, outputFilePath);
            yield return new WaitForEndOfFrame();
        }
    }

    private void Save(WWW www, string outputPath) {
        // An existing file at the output path is overwritten on every launch.
        File.WriteAllBytes(outputPath, www.bytes);
        if (File.Exists(outputPath)) {
            Debug.Log("File successfully saved at: " + outputPath);
        } else {
            Debug.Log("Failure!! - File does not exist at: " + outputPath);
        }
    }
}
