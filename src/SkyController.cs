using UnityEngine;

/// <summary>
/// Changes the sky's sprite at each wave, in turn.
/// </summary>
public class SkyController : MonoBehaviour
{
    public static SkyController instance = null;
    public Sprite[] sprites;

    private int index;

    void Awake()
    {
        instance = this;
    }

    public void changeSprite()
    {
        index = (index + 1) % sprites.Length;
        GetComponent<SpriteRenderer>().sprite = sprites[index];
    }
}
