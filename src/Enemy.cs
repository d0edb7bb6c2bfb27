using UnityEngine;

/// <summary>
/// An enemy walks from right to left and ends the game when it passes the bow.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int Heal;
    public float speed, speed_fast;

    private bool special, passedBow;

    void Update()
    {
        if (bowAndArrow.instance.gameState != bowAndArrow.GameStates.game || Heal <= 0)
            return;
        float step = (special ? speed_fast : speed) * Time.deltaTime;
        transform.position = transform.position + new Vector3(-step, 0, 0);
        if (!passedBow && transform.position.x < bowAndArrow.instance.transform.position.x)
        {
            passedBow = true;
            bowAndArrow.instance.gotoEndGame();
        }
    }

    public void reduceHeal(int damage)
    {
        // A dead enemy stays in the scene for 1 s with Heal 0 and takes no more damage.
        if (Heal == 0)
            return;
        Heal = Heal > damage ? Heal - damage : 0;
        if (Heal == 0)
        {
            bowAndArrow.instance.PlayenemySound();
            Destroy(gameObject, 1f);
        }
    }

    public void setSpecial()
    {
        special = true;
    }

    public void setStrong()
    {
        Heal *= 2;
    }
}
