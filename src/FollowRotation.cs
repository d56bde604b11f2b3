/*
 * Each frame, holds a fixed -40 degree X tilt and zero Y while copying the target's local Z
 * rotation.
 */
using UnityEngine;

public class FollowRotation : MonoBehaviour {

    public GameObject aimedRotation;

    private float xRot;

    private void OnEnable() {
        xRot = -40f;
    }

    // Update is called once per frame
    void Update () {
        transform.localEulerAngles = new Vector3(xRot, 0f, aimedRotation.transform.localEulerAngles.z);
    }
}
