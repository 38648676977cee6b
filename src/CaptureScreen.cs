/*
 * Saves a PNG of this object's camera view at resW by resH pixels. The GUI button points the
 * camera at a new render texture, and Take reads it back after the frame renders, restores the
 * camera, frees both textures and writes the file next to the data folder, overwriting any earlier
 * capture.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CaptureScreen : MonoBehaviour {
     Texture2D screenShot;
     RenderTexture rt;
    public int resW =2048;
    public int resH =4096;
    void Start() 
    {
       
    }
     
     public void OnGUI() {
        if (GUI.Button(new Rect(0,300,100,100), "capture")) {
            rt = new RenderTexture(resW, resH, 24);
            screenShot = new Texture2D(resW,resH);
            // The camera keeps this target texture until Take has read the capture back,
            // then it is reset.
            camera.targetTexture = rt;
            Debug.Log("Capture");
            StartCoroutine(Take());
         }
     }
     
     IEnumerator Take() {
         yield return new WaitForEndOfFrame();
         // ReadPixels copies from RenderTexture.active, so rt is made active first.
         RenderTexture.active = rt;
         screenShot.ReadPixels(new Rect(0,0,resW,resH), 0, 0);
         camera.targetTexture = null;
         RenderTexture.active = null;
         Destroy(rt);
         screenShot.Apply();
         byte[] bytes = screenShot.EncodeToPNG();
         Destroy(screenShot);
         File.WriteAllBytes(Application.dataPath + "/../SavedScreen.png", bytes);
         Debug.Log("Capture done!");
     }
}
