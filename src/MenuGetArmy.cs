using UnityEngine;

/// <summary>
/// The hero screen: its loading sign shows while the reward video loads.
/// </summary>
public class MenuGetArmy : MonoBehaviour
{
    public GameObject loading;

    public void showLoading()
    {
        loading.SetActive(true);
    }

    public void hideLoading()
    {
        loading.SetActive(false);
    }
}
