/*
 * Plays a "blowUp" animation on Animator layer 1 after a random delay, then starts the next cycle.
 */
using UnityEngine;
using System.Collections;

public class blowUpRandomCounter : MonoBehaviour {

    public Vector2 randomRange;

    Animator spriteAnimator;
    bool isActive;

    private void OnEnable()
    {
        spriteAnimator = GetComponent<Animator>();
        // Resetting on enable lets the next Update start a fresh countdown.
        isActive = false;
        spriteAnimator.Play("idle",1,0f);
    }

    void Update()
    {
        // isActive makes sure only one countdown runs at a time.
        if (!isActive)
        {
            isActive = true;
            StartCoroutine(randomCountdown());
        }
    }

    IEnumerator randomCountdown()
    {
        // The delay is a float drawn between randomRange.x and randomRange.y seconds.
        yield return new WaitForSeconds(Random.Range(randomRange.x, randomRange.y));
        spriteAnimator.Play("blowUp",1,0f);
        // After the animation has had 8.5 seconds, isActive is cleared and the next Update begins
        // another cycle.
        yield return new WaitForSeconds(8.5f);
        isActive = false;

    }

}
