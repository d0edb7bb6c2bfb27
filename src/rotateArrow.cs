using UnityEngine;

/// <summary>
/// A shot arrow points along its flight and hurts the first living enemy it meets.
/// </summary>
public class rotateArrow : MonoBehaviour
{
    public int Damage;

    private GameObject bow;

    public void setBow(GameObject bow)
    {
        this.bow = bow;
    }

    void Update()
    {
        // The arrow is shot once it has a Rigidbody.
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg);
    }

    void OnCollisionEnter(Collision other)
    {
        if (GetComponent<Rigidbody>() == null)
            return;
        if (other.gameObject.tag == "Enemy")
        {
            Enemy enemy = other.gameObject.GetComponent<Enemy>();
            if (enemy.Heal > 0)
            {
                enemy.reduceHeal(Damage);
                bow.GetComponent<bowAndArrow>().setPoints(Damage);
            }
        }
        Destroy(gameObject);
    }
}
