using UnityEngine;

public class DestroyExplosion : MonoBehaviour {
    public float speed;
    public float destroyTime;
    public float startTime;

    // Use this for initialization
    void Awake()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    public void Update()
    {
        // Moves left at speed units per second and removes itself once destroyTime seconds have
        // passed since Awake.
        transform.position -= Vector3.right * speed * Time.deltaTime;

        if (startTime + destroyTime < Time.time)
        {
            DestroyImmediate(gameObject);
        }
    }
}
