/*
 * Ping-pongs this RectTransform to (value, 0, 0) each second, ignoring time scale.
 */
using UnityEngine;

public class ScrollHand : MonoBehaviour
{
    public float value;
    void Start()
    {
        LeanTween.move(gameObject.GetComponent<RectTransform>(), new Vector3(value, 0, 0), 1).setLoopType(LeanTweenType.pingPong).setIgnoreTimeScale(true);
    }
}
