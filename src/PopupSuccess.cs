using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup over the hero screen: the hero received, or why not.
/// </summary>
public class PopupSuccess : MonoBehaviour
{
    public Text message;
    public GameObject heroImage;

    public void showError(string text)
    {
        message.text = text;
    }

    public void resetImage()
    {
        heroImage.SetActive(false);
    }

    public void setGetHero()
    {
        message.text = "You received the HERO " + bowAndArrow.instance.Army + " for this run";
        heroImage.SetActive(true);
    }

    public void openPopup()
    {
        gameObject.SetActive(true);
    }

    public void closePopup()
    {
        gameObject.SetActive(false);
    }
}
