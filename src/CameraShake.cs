using UnityEngine;
 
public class CameraShake : MonoBehaviour
{
    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;
 
    // How long the object should shake for.
    public float shake = 0f;
     
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    /// <summary>
    /// Seconds of shake removed per real second; at 1 a shake of 0.5 lasts half a second.
    /// </summary>
    public float decreaseFactor = 1.0f;
     
    Vector3 originalPos;
     
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }
 
    void OnEnable()
    {
        // Rest position is captured on each enable, so moving the camera while disabled sets a new
        // rest point.
        originalPos = camTransform.localPosition;
    }
 
    void Update()
    {
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
             
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            // Snaps back to the rest position every frame while idle, overriding any other script
            // moving this transform.
            camTransform.localPosition = originalPos;
        }
    }
}
