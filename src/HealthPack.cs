/*
 * Spins a pickup each physics step; a collider tagged Player gains 20 HP and the pickup is
 * removed.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour

{

    void Start ()
    {

    }

    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 5, 0));

    }

    void OnTriggerEnter(Collider col)
    {
            if (col.tag == "Player")
            {
                col.GetComponent<Movement>().player_HP += 20.0f;
                Destroy(gameObject);
            }
    }
}
