using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera for an area attack.
/// </summary>
public class camMovement : MonoBehaviour
{
    private bool shaking;

    public void Shake()
    {
        if (!shaking)
            StartCoroutine(shake());
    }

    IEnumerator shake()
    {
        shaking = true;
        Vector3 rest = transform.position;
        // Six small random offsets over 0.3 s, then back where it was.
        for (int i = 0; i < 6; i++)
        {
            transform.position = rest + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), 0);
            yield return new WaitForSeconds(0.05f);
        }
        transform.position = rest;
        shaking = false;
    }
}
