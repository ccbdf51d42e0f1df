/*
 * Each Escape press plays the attached sound and flips the Animator's isActive flag, toggling the
 * panel open or closed.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour {

    private Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<AudioSource>().Play();
            anim.SetBool("isActive", !anim.GetBool("isActive"));
        }
      
    }
}
