using UnityEngine;

public class ResetRotation : MonoBehaviour
{
    // GameObject whose rotation the player should be mimicking when resetting
    public GameObject fakeGyro;
    public LayerMask layerMask;

    private bool resetEnabled = false;

    private void Update() {
        // If the game expects the player to be using a gyroscope,
        // check if the player has tapped the reset button.
        if(resetEnabled && Input.touchCount > 0) {
            // Only the start of a touch counts, so holding a finger down does not repeat the
            // reset.
            if(Input.GetTouch(0).phase == TouchPhase.Began) {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                // Every hit on layerMask is checked, and the reset fires only if one of them is
                // this object's own collider.
                RaycastHit2D[] touches = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity, layerMask);

                foreach (RaycastHit2D h in touches) {
                if (h.collider != null && h.collider.gameObject == gameObject) {
                        Reset();
                    }
                }
            }
        }
    }

    // Actual reset logic.
    public void Reset() {
        // Re-enables the button, which only takes effect when the gyro conditions hold.
        SetResetRotationEnabled(true);
        transform.root.rotation = Quaternion.identity;
        fakeGyro.transform.rotation = Quaternion.identity;
    }

    // Called by external components (Rotation.cs) to indicate that
    // the reset button should be enabled/disabled for use (when the 
    // settings change and the player is using a gyrosocope, the 
    // button will be enabled).
    public void SetResetRotationEnabled(bool value) {
        // Needs both the gyro hardware running and the player's gyro setting. Otherwise the button
        // is forced off whatever value is passed.
        if(Input.gyro.enabled && PlayerPrefsManager.UseGyro()) {
            resetEnabled = value;
        } else {
            resetEnabled = false;
        }
    }
}
