/*
 * Each physics step sets its rigidbody to a constant horizontal Speed and zeroes its vertical
 * velocity.
 */
using UnityEngine;

public class Society : MonoBehaviour
{
    [SerializeField] private float Speed;

    [SerializeField] private Rigidbody2D RB;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        RB.velocity = new Vector2(Speed, 0.0f);
    }
}
