/*
 * Pressing S toggles the stimuli: the red sphere shows or hides at once, and both blue spheres are
 * rescaled to match its apparent size, then shown or hidden two seconds later by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerateStimuli : MonoBehaviour
{
    [SerializeField] Camera camera;
    [SerializeField] GameObject redSphere;
    [SerializeField] GameObject[] blueSpheres = new GameObject[2];

    bool isVisible = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            isVisible = !isVisible;
            redSphere.SetActive(isVisible);

            adjustStimuli();

            // The lambda reads isVisible when it runs, not when scheduled, so two presses within
            // two seconds both apply the latest state.
            StartCoroutine(DelayedCallback(()=> {
                blueSpheres[0].SetActive(isVisible);
                blueSpheres[1].SetActive(isVisible);
            }, 2.0f));
        }
    }

    void adjustStimuli()
    {
        blueSpheres[0].transform.localScale = calcSize(blueSpheres[0], redSphere);
        blueSpheres[1].transform.localScale = calcSize(blueSpheres[1], redSphere);
    }

    /// <summary>
    /// Scales obj by its distance ratio to target so both look equally large: red scale 1 at 2
    /// units and blue at 4 units gives blue scale 2.
    /// </summary>
    Vector3 calcSize(GameObject obj, GameObject target)
    {
        Vector3 targetSize = target.transform.localScale;
        float targetDist = Vector3.Distance(target.transform.position, camera.gameObject.transform.position);
        float objDist = Vector3.Distance(obj.transform.position, camera.gameObject.transform.position);

        return objDist / targetDist * targetSize;
    }

    IEnumerator DelayedCallback(Action callback, float time)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    /// <summary>
    /// Returns the camera distance at which obj's x scale looks as large as target's; obj x 2,
    /// target x 1 at 3 units gives 6.
    /// </summary>
    float calcDist(GameObject obj, GameObject target)
    {
        float size = obj.transform.localScale.x;
        float referenceSize = target.transform.localScale.x;
        float referenceDist = Vector3.Distance(target.transform.position, camera.gameObject.transform.position);
        return size * referenceDist / referenceSize;
    }

    void setDist(GameObject obj, float theta, float dist, bool yTracking=false)
    {
        Vector3 goalPos = camera.gameObject.transform.forward;
        Debug.Log(goalPos);
        Vector3 upVec = camera.gameObject.transform.up;

        // Places obj dist units along the camera's forward direction, turned theta degrees about
        // the camera's up axis.
        obj.transform.position = camera.transform.position + Quaternion.AngleAxis(theta, upVec) * goalPos * dist;
    }
}
