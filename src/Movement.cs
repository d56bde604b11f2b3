/*
 * Moves the player sideways while the screen is touched and plays a looping run sound and run
 * animation. In gyro mode, only the outer two fifths of the screen steer; in touch mode, the
 * screen splits in half. Terrain contacts record the current tile position, which other components
 * read.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement: MonoBehaviour
{
    public float moveSpeed = 200;
    public Vector2 currentTile;
    public Animator animator;
    public Image press;

    private AudioSource myAudio;
    private float previous_angle, angle, angle_delta;

    void Start()
    {
        currentTile = new Vector2(0, 0);
        myAudio = GetComponent<AudioSource>();
        animator = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        if (Input.touchCount > 0)
        {
            press.enabled = true;
            if (!myAudio.isPlaying)
                myAudio.Play();

            Touch touch = Input.GetTouch(0);

            if (Rotation.rotationType == RotationType.Gyro)
            {
                // Integer math: on a screen 1080 wide, touches below 432 go left and touches above
                // 648 go right, and the middle fifth does nothing.
                if (touch.position.x < Screen.width/5*2)
                {
                    // The step is moveSpeed times the frame time, so a speed of 200 moves about 4
                    // units per 0.02-second physics step.
                    transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);
                    animator.Play("RunLeft");
                }
                else if (touch.position.x > Screen.width/5*3)
                {
                    transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
                    animator.Play("RunRight");
                }
            } else if (Rotation.rotationType == RotationType.Touch)
            {
                // A touch exactly at the midpoint matches neither branch and causes no movement.
                if (touch.position.x < Screen.width/2)
                {
                    transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);
                    animator.Play("RunLeft");
                }
                else if (touch.position.x > Screen.width/2)
                {
                    transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
                    animator.Play("RunRight");
                }
            }
            
        }
        else
        {
            myAudio.Stop();
            press.enabled = false;
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Terrain")
            currentTile = coll.transform.position;
    }

    public void SetAnimator() {
        // Fetches the animator again after a child model is swapped.
        animator = GetComponentInChildren<Animator>();
    }
}
