/*
 * Keeps the camera's world rotation and/or position fixed while its tracked local pose changes, by
 * counter-moving its parent. R toggles the rotation lock and P the position lock. Turning a lock
 * on records the camera's local pose and the parent's world pose as anchors for later frames.
 */
using UnityEngine;

public class ToggleTracking : MonoBehaviour
{
    [SerializeField] Quaternion lockedRot;
    [SerializeField] Vector3 lockedPos;

    [SerializeField] Quaternion parentRot;
    [SerializeField] Vector3 parentPos;

    [SerializeField] bool isRotLocked;
    [SerializeField] bool isPosLocked;

    [SerializeField] Camera cam;
    [SerializeField] GameObject camParent;

    Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    Vector3 calcOffset(Quaternion rot, Vector3 v)
    {
        return default(Vector3);
    }

    // Update is called once per frame
    void Update()
    {
        print(cam.transform.localRotation);
        // Parent world rotation becomes parentRot * lockedRot * inverse(local), so the camera's
        // world rotation stays parentRot * lockedRot.
        if (isRotLocked == true)
        {
            // Calculate camera local rotation
            Quaternion camLocRot = cam.transform.localRotation * Quaternion.Inverse(lockedRot);
            // Calculate offset
            Vector3 camParpos = camParent.transform.position + parentRot * cam.transform.localPosition;
            camParent.transform.rotation = parentRot * Quaternion.Inverse(camLocRot);
            // Rotating the parent also swings the camera around the pivot; this measures that
            // shift since the lock, in world axes, so it can be subtracted.
            offset = cam.gameObject.transform.position - camParpos;
            print(cam.gameObject.transform.forward);

            // Track position
            camParent.transform.position = parentPos - offset;
        }
        if (isPosLocked == true)
        {
            Vector3 camLocPos = cam.gameObject.transform.localPosition - lockedPos;
            // Converts the local drift to world axes with the recorded parent rotation while
            // rotation is locked, rather than the counter-rotated current one.
            camLocPos = (isRotLocked ? parentRot : camParent.transform.rotation) * camLocPos;
            // Overwrites the position set by the rotation block, so the offset is subtracted again
            // here.
            camParent.transform.position = parentPos - camLocPos;
            if (isRotLocked) camParent.transform.position -= offset;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            isRotLocked = !isRotLocked;
            if (isRotLocked)
            {
                lockedRot = cam.gameObject.transform.localRotation;
                parentRot = camParent.transform.rotation;
                // parentPos is recorded only if the other lock isn't already active, so both locks
                // share one anchor.
                if (!isPosLocked) parentPos = camParent.transform.position;
            }
            else
            {

            }
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            isPosLocked = !isPosLocked;
            if (isPosLocked)
            {
                lockedPos = cam.gameObject.transform.localPosition;
                if (!isRotLocked) parentPos = camParent.transform.position;
            }
            else
            {

            }
        }
    }
}
