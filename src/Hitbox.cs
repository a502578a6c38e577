/*
 * Hurts any object tagged Player that enters this trigger, either killing it outright or knocking
 * it back with the configured Power.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    [SerializeField] public float Power;
    [SerializeField] private bool die;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerController player = collision.transform.GetComponent<PlayerController>();
            // The die flag picks instant death over knockback, and Power is then ignored.
            if (die)
            {
                player.Die();
            }
            else
            {
                player.TakeDamage(Power);
            }
        }
    }
}
