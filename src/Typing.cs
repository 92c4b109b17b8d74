using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Typing : MonoBehaviour
{
    IEnumerator typing;

    //Types the message into the text one letter at a time, over the given seconds
    public void Typer(string message, float time)
    {
        if (typing != null)
        {
            StopCoroutine(typing);
        }
        typing = TypeLetters(message, time);
        StartCoroutine(typing);
    }

    //Unscaled time, so the message also shows while the game is frozen
    IEnumerator TypeLetters(string message, float time)
    {
        Text text = GetComponent<Text>();
        for (float passed = 0; passed < time; passed += Time.unscaledDeltaTime)
        {
            text.text = message.Substring(0, (int)(message.Length * passed / time));
            yield return null;
        }
        text.text = message;
    }
}
