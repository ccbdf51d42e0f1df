using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image toward black or back, at fadeSpeed per second.
/// </summary>
public class Fading : MonoBehaviour {

    public Image fadeImage;
    public float fadeSpeed = 0.8f;

    private float alpha;
    private int fadeDirection = -1;

    void Update () {
        alpha = Mathf.Clamp01(alpha + fadeDirection * fadeSpeed * Time.deltaTime);
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
    }

    //Sets the direction, 1 toward black and -1 back, and returns the seconds that the fade takes.
    public float BeginFade(int direction) {
        fadeDirection = direction;
        return 1f / fadeSpeed;
    }
}
