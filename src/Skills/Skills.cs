/*
 * A projectile that first drops straight down to y = 0, then flies toward the enemy with the
 * lowest x below 2, and on hitting a living enemy bounces off, plays two particle effects, knocks
 * the enemy back and deals Damage. Start ignores collisions with Army-tagged objects and schedules
 * a fade 10 seconds plus durationDestroy later. After the first hit, isExplose stops the steering
 * in Update. isDestroy makes Update lower the alpha until the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{
    public class Skills : MonoBehaviour
    {

    	public GameObject Skill;
        /// <summary>
        /// Extra delay added on every AnimationDestroy call, after its own wait and before the fade
        /// starts.
        /// </summary>
        public float durationDestroy = 0f;
        public int Damage;
        public Color color = Color.white;
        public AudioClip attackSkill;
        public AudioClip initSkill;

        private bool isInitSound = false;
        private bool isGoEnemy = false;
        private bool isExplose = false;
        private bool isDestroy = false;

        private float alpha;
        private float life_loss;
        private float current_speed = 10f;
        /// <summary>
        /// Upward and sideways impulse on each hit; it halves each time, so 10, then 5, then 2.5.
        /// </summary>
        private float bounceSkill = 10f;

        void Start () {
            var allObject = GameObject.FindGameObjectsWithTag ("Army");
            for (int i = 0; i < allObject.Length; i++) {
                Physics.IgnoreCollision (transform.GetComponent<BoxCollider> (), allObject [i].gameObject.GetComponent<BoxCollider> ());
            }

            float fadeDuration = 2f;
            // 1 / 2 = 0.5 alpha lost per second, so the fade from alpha 1 to 0 takes two seconds.
            life_loss = 1f / fadeDuration;
            alpha = 1f;

            StartCoroutine (AnimationDestroy (10f));
        }

        public GameObject findFirstEnemy(GameObject[] allEnemy)
        {
            GameObject target = null;
            // Only enemies with x below 2 can be picked, and with a strict < the first of two
            // equal x values wins; returns null if none qualify.
            float x = 2f;
            for (int i = 0; i < allEnemy.Length; i++)
            {
                if(allEnemy[i].transform.position.x<x)
                {
                    target = allEnemy [i];
                    x = allEnemy [i].transform.position.x;
                }
            }

            return target;
        }

        void Update () {
            if (!isExplose) {
                var allEnemy = GameObject.FindGameObjectsWithTag ("Enemy");
                var target = new Vector3 (transform.position.x, transform.position.y, transform.position.z);

                float step = current_speed;

                GameObject objectEnemy = findFirstEnemy(allEnemy);
                if (allEnemy.Length > 0 && objectEnemy != null) {
                    // The exact compare works because MoveTowards lands exactly on y = 0 once the
                    // remaining distance is within step; isGoEnemy then latches so the descent
                    // never restarts.
                    if ((transform.position.y != 0) && !isGoEnemy) {
                        target = new Vector3 (transform.position.x, 0f, transform.position.z);
                        step = current_speed * Time.deltaTime;
                    } else if (allEnemy.Length > 0) {
                        isGoEnemy = true;
                        target = new Vector3 (objectEnemy.transform.position.x, objectEnemy.transform.position.y, transform.position.z);
                        // Chasing moves at twice the descent speed: 20 units per second at a
                        // current_speed of 10.
                        step = current_speed * Time.deltaTime * 2f;
                    }

                    // The spawn sound plays once, on the first frame with a valid target.
                    if (!isInitSound) {
                        isInitSound = true;
                        GetComponent<AudioSource> ().PlayOneShot (initSkill);
                    }

                    transform.position = Vector3.MoveTowards (transform.position, target, step);
                }
            }

            if (isDestroy) {
                alpha -= Time.deltaTime * life_loss;
                GetComponent<Renderer> ().material.color = new Color (color.r, color.g, color.b, alpha);

                if (alpha <= 0) {
                    Destroy (gameObject);
                }
            }
        }

        IEnumerator AnimationDestroy (float after = 0) {
            yield return new WaitForSeconds (after);
            yield return new WaitForSeconds (durationDestroy);
            isDestroy = true;

            // Once fading, the projectile stops colliding with the enemies that exist now, so it
            // can't hit them again.
            var allObject = GameObject.FindGameObjectsWithTag ("Enemy");

            for (int i = 0; i < allObject.Length; i++) {
                Physics.IgnoreCollision (transform.GetComponent<BoxCollider> (), allObject [i].gameObject.GetComponent<BoxCollider> ());
            }
        }

        void OnCollisionEnter (Collision other) {
            var target = other.transform;
            if (target.tag == "Enemy" && target.GetComponent<Enemy>().Heal > 0) {
                GetComponent<AudioSource> ().PlayOneShot (attackSkill);

                // Freezing Z keeps the bounce in the XY plane.
                transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionZ;
                transform.GetComponent<Rigidbody> ().AddForce (bounceSkill, bounceSkill, 0, ForceMode.Impulse);
                bounceSkill = bounceSkill / 2;

                isExplose = true;

                // Expects the second child to hold two children, each with a ParticleSystem.
                transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
                transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>().Play();

                Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
                rb.AddForce(10f, 0f, 0f, ForceMode.Impulse);

                other.gameObject.GetComponent<Enemy>().reduceHeal(Damage);
                StartCoroutine (AnimationDestroy (0f));
            }

        }

    }
}
