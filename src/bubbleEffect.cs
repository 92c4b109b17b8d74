using UnityEngine;

public class bubbleEffect : MonoBehaviour
{
    public float speed = 0.5f;
    public float size = 0.15f;
    float time;

    //Pulses the scale of the object while the script is enabled
    void Update()
    {
        time += Time.deltaTime * speed;
        float scale = 1 + Mathf.PingPong(time, size);
        transform.localScale = new Vector3(scale, scale, 1);
    }
}
