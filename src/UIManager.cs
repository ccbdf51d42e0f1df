/*
 * Runs the main menu: audio mute toggles, panels, the Escape key and starting a level. Start
 * applies saved volumes to the mixer, then sets the icons from the mixer. Panels and menu items
 * are driven by an "isActive" animator bool. Opening a panel fades the title and buttons; closing
 * one brings them back. play saves the chosen level in PlayerPrefs, where PlayerMovement reads it,
 * then fades and loads the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public AudioMixer myAudioMixer;

	public GameObject musicButton;
    public Sprite musicMutedSprite;
    public Sprite musicUnmutedSprite;
    /// <summary>
    /// Tracks whether the mixer's music volume is off 0 dB; music() flips it.
    /// </summary>
    bool musicMuted;

    public GameObject sfxButton;
    public Sprite soundMutedSprite;
    public Sprite soundUnmutedSprite;
    bool soundMuted;

    AudioSource UIAudio;

    public GameObject exitPanel;
    public GameObject levelSelectPanel;
    public GameObject achievementPanel;
    public GameObject title;
    public GameObject buttons;
    Animator exitAnimator;


    // Use this for initialization
    void Start () {
        StartCoroutine(startRoutine());
        exitAnimator = exitPanel.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Escape closes the level select panel first, then the achievement panel. Only when
        // neither is open does it open or close the exit panel.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if (levelSelectPanel.GetComponent<Animator>().GetBool("isActive")) {
                levelSelectPanel.GetComponent<Animator>().SetBool("isActive", false);
                unfadeMenuElements();
            } else if (achievementPanel.GetComponent<Animator>().GetBool("isActive")) {
                achievementPanel.GetComponent<Animator>().SetBool("isActive", false);
                unfadeMenuElements();
            } else {
                exitPanel.GetComponent<AudioSource>().Play();
                if (exitAnimator.GetBool("isActive")) {
                    exitPanel.GetComponent<Animator>().SetBool("isActive", false);
                    unfadeMenuElements();
                } else {
                    exitPanel.GetComponent<Animator>().SetBool("isActive", true);
                    fadeMenuElements();
                }
            }
        }
	}

    IEnumerator startRoutine() {
        UIAudio = GetComponent<AudioSource>();
        // PlayerPrefs.GetFloat returns 0 for a missing key, so a first run starts at 0 dB, shown
        // as unmuted.
        myAudioMixer.SetFloat("musicVolume", PlayerPrefs.GetFloat("preferredMusic"));
        myAudioMixer.SetFloat("sfxVolume", PlayerPrefs.GetFloat("preferredSFX"));
        // The icons are read back from the mixer only after 0.1 s has passed.
        yield return new WaitForSeconds(0.1f);
        refreshAudioIcons();
    }
	
	void refreshAudioIcons() {
        myAudioMixer.GetFloat("musicVolume", out floatValue);
        // Only exactly 0 dB counts as unmuted; any other value shows the muted icon.
        if(floatValue == 0f) {
            musicButton.GetComponent<Image>().sprite = musicUnmutedSprite;
            musicMuted = false;
        } else {
            musicButton.GetComponent<Image>().sprite = musicMutedSprite;
            musicMuted = true;
        }

        myAudioMixer.GetFloat("sfxVolume", out floatValue);
        if(floatValue == 0f) {
            sfxButton.GetComponent<Image>().sprite = soundUnmutedSprite;
            soundMuted = false;
        } else {
            sfxButton.GetComponent<Image>().sprite = soundMutedSprite;
            soundMuted = true;
        }
    }

    //BUTTONS AND SETTINGS
    float floatValue = -80.0f;

    public void play(int levelNumber) {
        PlayerPrefs.SetInt("level", levelNumber);
        playBtnSound();
        StartCoroutine(changeLevel());
    }

    IEnumerator changeLevel() {
        // BeginFade returns how long the fade takes, so the scene loads only after the fade has
        // run.
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene("GameScene");
    }

    public void music() {
        if(musicMuted) {
            musicButton.GetComponent<Image>().sprite = musicUnmutedSprite;
            // Music toggles between 0 dB and −80 dB, and the choice is saved for the next start.
            myAudioMixer.SetFloat("musicVolume", 0f);
            musicMuted = false;
            PlayerPrefs.SetFloat("preferredMusic", 0f);
        } else {
            musicButton.GetComponent<Image>().sprite = musicMutedSprite;
            myAudioMixer.SetFloat("musicVolume", -80f);
            musicMuted = true;
            PlayerPrefs.SetFloat("preferredMusic", -80f);
        }
        playBtnSound();
    }

    public void sound() {
        if (soundMuted) {
            // The click plays only when effects are turned back on, and it plays before the mixer
            // change.
            playBtnSound();
            sfxButton.GetComponent<Image>().sprite = soundUnmutedSprite;
            myAudioMixer.SetFloat("sfxVolume", 0f);
            soundMuted = false;
            PlayerPrefs.SetFloat("preferredSFX", 0f);
        } else {
            sfxButton.GetComponent<Image>().sprite = soundMutedSprite;
            myAudioMixer.SetFloat("sfxVolume", -80f);
            soundMuted = true;
            PlayerPrefs.SetFloat("preferredSFX", -80f);
        }
    }

    public void playBtnSound() {
        UIAudio.Play();
    }

    /// <summary>
    /// Public so button events can close or open a panel through its animator.
    /// </summary>
    public void disableBoolInAnimator(Animator anim) {
        anim.SetBool("isActive", false);
        unfadeMenuElements();
    }

    public void enableBoolInAnimator(Animator anim) {
        anim.SetBool("isActive", true);
        fadeMenuElements();
    }

    public void exit() {
        Application.Quit();
    }

    public void rate() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ballgame");
    }

    /// <summary>
    /// Clears isActive on the title and on every Animator found by GetComponentsInChildren under
    /// buttons, which includes one on buttons itself.
    /// </summary>
    void fadeMenuElements() {
        title.GetComponent<Animator>().SetBool("isActive", false);
        foreach(Animator btn in buttons.GetComponentsInChildren<Animator>()) {
            btn.SetBool("isActive", false);
        }
    }

    void unfadeMenuElements() {
        title.GetComponent<Animator>().SetBool("isActive", true);
        foreach(Animator btn in buttons.GetComponentsInChildren<Animator>()) {
            btn.SetBool("isActive", true);
        }
    }
}
