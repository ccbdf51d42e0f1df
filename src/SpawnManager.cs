using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {

    /// <summary>
    /// birds needs at least four pool prefabs. misc needs three, used in order: misc[0] at start,
    /// then misc[1] and misc[2] as the camera passes set heights.
    /// </summary>
    public GameObject[] birds, misc;
    GameObject cameraObject;
    BoxCollider2D[] colliders;
    private Camera myCamera;
    float pixelsToWorld;
    Vector3 initialPosition;
    /// <summary>
    /// Spawn x positions, left at [0] and right at [1], updated each frame.
    /// </summary>
    float[] horizontalCameraBounds = new float[2];
    /// <summary>
    /// Counts which misc objects have been placed, so each one is made only once.
    /// </summary>
    int level = 1;

    public float spikesHeight;


    void Start () {
        myCamera = Camera.main;
        cameraObject = myCamera.gameObject;
        PoolManager.instance.CreatePool(birds[0], 50);
        PoolManager.instance.CreatePool(birds[1], 50);
        PoolManager.instance.CreatePool(birds[2], 50);
        PoolManager.instance.CreatePool(birds[3], 50);
        Instantiate(misc[0]);
        // Update moves colliders 0, 1 and 3, so the object needs at least four of them.
        colliders = GetComponents<BoxCollider2D>();
        initialPosition = cameraObject.transform.position;

        // A tag other than "Bird" or "Fish" starts no spawning.
        if(birds[0].gameObject.tag == "Bird") {
            StartCoroutine(SpawnBirds());
        } else if(birds[0].gameObject.tag == "Fish") {
            StartCoroutine(SpawnNormalFish());
            StartCoroutine(SpawnAngryFish());
            StartCoroutine(SpawnBlowFish());
        }
	}

    void Update() {
        pixelsToWorld = Screen.height / 2f / myCamera.orthographicSize;

        // Example: a 1080 px wide view at 192 px per unit, with the camera at x 0, has a
        // half-width of 2.8125 and spawn lines at -7.8125 and 7.8125.
        horizontalCameraBounds[0] = myCamera.transform.position.x - 5 - myCamera.pixelWidth / pixelsToWorld / 2;
        horizontalCameraBounds[1] = myCamera.transform.position.x + 5 + myCamera.pixelWidth / pixelsToWorld / 2;

        // The side colliders sit 28 units beyond the spawn lines. OnTriggerEnter2D adds the 28
        // back to get the lines again.
        colliders[0].offset = new Vector2(horizontalCameraBounds[0] - 28, 0);
        colliders[1].offset = new Vector2(horizontalCameraBounds[1] + 28, 0);

        // The offset moves from 75.14 at the camera's start height to 50.32 once the camera
        // reaches 20. InverseLerp clamps, so the offset stays at 50.32 higher up.
        colliders[3].offset = new Vector2(0, Mathf.Lerp(75.14f, 50.32f, Mathf.InverseLerp(initialPosition.y, 20f, cameraObject.transform.position.y)));
    }

    void OnTriggerEnter2D(Collider2D coll) {
        // Layer 9 objects are kept, not disabled. A coin flip puts them on the left or right spawn
        // line, 3 units above a random height from the view's bottom to 6 past its top. Their
        // movement restarts if they have CloudMovement.
        if(coll.gameObject.layer == 9) {
            if(Random.Range(0, 2) == 1) {
                coll.gameObject.transform.position = new Vector3(colliders[0].offset.x + 28, 3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 6));
            } else {
                coll.gameObject.transform.position = new Vector3(colliders[1].offset.x - 28, 3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 6));
            }

            if(coll.gameObject.GetComponent<CloudMovement>()) {
                coll.gameObject.GetComponent<CloudMovement>().move();
            }
            
        } else if (coll.gameObject.tag == "Bird" || coll.gameObject.tag == "Fish") {
            // Creatures are turned off so their pool can hand them out again.
            coll.gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.layer == 10) {
            // A layer 10 object below this one is moved up by spikesHeight; otherwise it is moved
            // down.
            if(coll.transform.position.y < transform.position.y) {
                coll.gameObject.transform.position = new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y + spikesHeight);
            } else {
                coll.gameObject.transform.position = new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y - spikesHeight);
            }
        }
    }

    /// <summary>
    /// Each pass spawns every bird type whose height threshold the camera has passed: 30, 90, 160,
    /// then 240. Higher runs add types rather than swapping them.
    /// </summary>
    IEnumerator SpawnBirds () {
        while(true) {
            if(cameraObject.transform.position.y > 30) {
                // Random.Range(0, 2) gives 0 or 1, which picks the side. Height is 3 plus a random
                // value from the view's bottom to 7 past its top. With the camera at y 100 and a
                // half-height of 5, that is 98 to 115.
                PoolManager.instance.ReuseObject(birds[0], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, Random.Range(0.3f, 1.1f));
            }

            if(cameraObject.transform.position.y > 90) {
                PoolManager.instance.ReuseObject(birds[1], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, Random.Range(0.1f, 1.1f));
            }

            // level only goes up, so misc[1] appears once past 100 and misc[2] once past 208,
            // never out of order.
            if(level == 1) {
                if(cameraObject.transform.position.y > 100) {
                    // Placed 2 units under the bottom edge of the view.
                    Instantiate(misc[1]).transform.position = new Vector3(-0.64f, myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2 - 2);
                    level += 1;
                }
            }
            if(cameraObject.transform.position.y > 160) {
                PoolManager.instance.ReuseObject(birds[2], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, Random.Range(0.1f, 1.1f));
            }

            if(level == 2) {
                if(cameraObject.transform.position.y > 208) {
                    Instantiate(misc[2]);
                    level += 1;
                }
            }

            if(cameraObject.transform.position.y > 240) {
                PoolManager.instance.ReuseObject(birds[3], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, Random.Range(0.2f, 1.1f));
            }
            
            
            if(cameraObject.transform.position.y < 300) {
                // The wait shrinks with height. At y 150 InverseLerp gives 0.5, so the wait is 4 +
                // (0.42 − 4) × 0.5 = 2.21 s. From 300 on it stays at 0.42 s.
                yield return new WaitForSeconds(Mathf.Lerp(4f, 0.42f, Mathf.InverseLerp(0f, 300f, cameraObject.transform.position.y)));
            } else {
                yield return new WaitForSeconds(0.42f);
            }
        }
    }

    IEnumerator SpawnNormalFish () {
        while(true) {

            // Fish use a fixed scale of 0.7, and the second type joins above 50.
            if(cameraObject.transform.position.y > 10) {
                PoolManager.instance.ReuseObject(birds[0], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, 0.7f);
            }

            if(cameraObject.transform.position.y > 50) {
                PoolManager.instance.ReuseObject(birds[1], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, 0.7f);
            }

            // The wait falls from 4 s at height 0 to 1 s at 350.
            yield return new WaitForSeconds(Mathf.Lerp(4f, 1f, Mathf.InverseLerp(0f, 350f, cameraObject.transform.position.y)));
        }
    }

    IEnumerator SpawnAngryFish () {
        while(true) {
            // Between 170 and 430 this fish spawns upright. Above 430 it gets a random tilt of −30
            // to 29 whole degrees about z.
            if(cameraObject.transform.position.y > 170 && cameraObject.transform.position.y < 430) {
                PoolManager.instance.ReuseObject(birds[2], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.identity, 0.7f);
            } else if (cameraObject.transform.position.y > 430) {
                PoolManager.instance.ReuseObject(birds[2], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 7)),
                Quaternion.AngleAxis(Random.Range(-30, 30), new Vector3(0, 0, 1)), 0.7f);
            }

            // The wait stays at 5 s up to 230, then falls to 1 s at 550.
            yield return new WaitForSeconds(Mathf.Lerp(5f, 1f, Mathf.InverseLerp(230f, 550f, cameraObject.transform.position.y)));
        }
    }

    IEnumerator SpawnBlowFish () {
        while(true) {
            // This fish appears only above 650. Its height range is raised by 6 at the bottom and
            // reaches 16 past the top instead of 7.
            if(cameraObject.transform.position.y > 650) {
                PoolManager.instance.ReuseObject(birds[3], new Vector3(horizontalCameraBounds[Random.Range(0, 2)],
                3 + Random.Range(myCamera.transform.position.y - myCamera.pixelHeight / pixelsToWorld / 2 + 6, myCamera.transform.position.y  + myCamera.pixelHeight / pixelsToWorld / 2 + 16)),
                Quaternion.identity, 0.7f);
            }

            // The wait falls from 8 s at 650 to 4 s at 950.
            yield return new WaitForSeconds(Mathf.Lerp(8f, 4f, Mathf.InverseLerp(650f, 950f, cameraObject.transform.position.y)));
        }
    }

}
