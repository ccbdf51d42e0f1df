/*
 * Starts the ship's audio once the ship comes within 40 units above the camera.
 */
using UnityEngine;
using System.Collections;

public class shipScript : MonoBehaviour {

    Camera myCamera;

    bool playing;

    AudioSource mySource;

    void Start()
    {
        myCamera = Camera.main;
        mySource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!playing)
        {
            // The check is a signed difference, so it also passes when the ship is below the
            // camera.
            if (transform.position.y - myCamera.transform.position.y < 40)
            {
                StartCoroutine(playMusic());

            }
        }


    }

    IEnumerator playMusic()
    {
        mySource.Play();
        // playing is set before the first yield, within the same frame, so later Updates never
        // start a second playback.
        playing = true;
        yield return null;

    }
}
