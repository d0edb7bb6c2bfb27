using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the new level on the levelUp canvas for 2 s.
/// </summary>
public class LevelUp : MonoBehaviour
{
    public Text text;

    public void showLevelUp(string level)
    {
        text.text = "LEVEL " + level;
        StartCoroutine(hide());
    }

    IEnumerator hide()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
