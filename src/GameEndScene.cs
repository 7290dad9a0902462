/*
 * Shows the end screen: activates its root object, leaves the image's RGB as it was with alpha at
 * one, and writes the song's hit share times 100 followed by a percent sign.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameEndScene : MonoBehaviour
{
    [SerializeField] GameObject go;
    [SerializeField] GameObject image;
    [SerializeField] TextMeshProUGUI tmp;
    [SerializeField] Song song;
    public void EndGame()
    {
        go.SetActive(true);
        var imageComponent = image.GetComponent<Image>();
        for (float f = 0.00f; f <= 1; f += 0.01f)
        {
            imageComponent.color = new Color(imageComponent.color.r, imageComponent.color.g, imageComponent.color.b);
        }
        tmp.text = $"{song.hitPercentage * 100}%";
    }
}
