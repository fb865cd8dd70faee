using UnityEngine;


// This script shouldn't be copied to your project.
// It is here to allows us to return into scene with demo

public class WP8NativePreviewBackButton : WPNFeaturePreview{
    string initialSceneName = "scene";
    
    public static WP8NativePreviewBackButton Create(){
        return new GameObject("BackButton").AddComponent<WP8NativePreviewBackButton>();
    }

    void Awake(){
        // The object survives scene loads, so the scene loaded when it wakes is remembered as the
        // one Back returns to.
        DontDestroyOnLoad(gameObject);
        initialSceneName = Application.loadedLevelName;
    }
 
    void OnGUI(){

        float size = 120;
        float x = Screen.width - size * 1.2f;
        float y = size * 0.2f;

        // The button appears only outside that scene; GUI.color is restored so later OnGUI drawing
        // keeps its colour.
        if (!Application.loadedLevelName.Equals(initialSceneName)){
            Color previousColor = GUI.color;
            GUI.color = Color.green;
            if (GUI.Button(new Rect(x, y, size, size * 0.4f), "Back")){
                Application.LoadLevel(initialSceneName);
            }
            GUI.color = previousColor;
        }


    }
}
