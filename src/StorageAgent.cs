/*
 * Absorbs each pigment that touches this object: the pigment fades out and is destroyed, and a UI
 * Image named after its hex color, if one exists, is tinted that color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorageAgent : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Color color = collider.transform.parent.GetComponentInChildren<SpriteRenderer>().color;
        // The name is # plus the six-digit RGB hex without alpha, so pure red gives #FF0000. An
        // exact name match is needed.
        string colorTag = "#" + ColorUtility.ToHtmlStringRGB(color);
        StartCoroutine(FadeOutAndDestroyObject(.4f, collider.transform.parent.gameObject, color));
        GameObject obj = UnityEngine.GameObject.Find(colorTag);
        if (obj != null)
        {
            obj.transform.GetComponent<UnityEngine.UI.Image>().color = color;
        }
    }

    IEnumerator FadeOutAndDestroyObject(float time, GameObject element, Color startingColor)
    {
        float passedTime = 0f;

        Color finalColor = new(startingColor.r, startingColor.g, startingColor.b, 0f);

        while (passedTime < time)
        {
            if (element == null) break;

            // The Lerp fraction grows toward 1 as passedTime nears time, so 0.2 s into a 0.4 s
            // fade the alpha is halved.
            element.transform.GetComponentInChildren<SpriteRenderer>().color = Color.Lerp(startingColor, finalColor, passedTime / time);

            passedTime += Time.deltaTime;

            yield return null;
        }

        Destroy(element);
    }
}
