/*
 * Ping-pongs this RectTransform linearly to (value, 29, 0) over 7 seconds, ignoring time scale.
 */
using UnityEngine;

public class LinearMovementofStar : MonoBehaviour
{
    public float value;
    void Start()
    {
        LeanTween.move(gameObject.GetComponent<RectTransform>(), new Vector3(value, 29, 0), 7).setLoopPingPong().setIgnoreTimeScale(true).setEaseLinear();
    }

   
}
