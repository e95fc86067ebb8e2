/*
 * Makes both closed-eye meshes transparent white when enabled, then copies the two public colors
 * onto them every frame, so changing those fields, for example from an animation, drives the
 * closed eyes.
 */
using UnityEngine;
using Anima2D;

public class ColorReferencer : MonoBehaviour {
    public SpriteMeshInstance leftEyeClosed;
    public SpriteMeshInstance rightEyeClosed;

    public bool doColorChange = false;

    public Color leftEyeClosedColor = Color.white;
    public Color rightEyeClosedColor = Color.white;
    
    private void OnEnable() {
        leftEyeClosed.color = new Color(1, 1, 1, 0);
        rightEyeClosed.color = new Color(1, 1, 1, 0);
    }
    private void Update() {
        leftEyeClosed.color = leftEyeClosedColor;
        rightEyeClosed.color = rightEyeClosedColor;
    }
}
