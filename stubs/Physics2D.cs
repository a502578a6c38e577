// Stand-in for the Unity engine's 2D physics: gravity and motion, no collision solving.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1.0f;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// An impulse changes velocity by force / mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0.0f, -9.81f);

        /// <summary>
        /// One physics step: gravity, then each body moves by its velocity, except on frozen axes.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector2 velocity = body.velocity + gravity * step;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    velocity.x = 0.0f;
                }
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    velocity.y = 0.0f;
                }
                body.velocity = velocity;
                body.transform.position = (Vector2)body.transform.position + velocity * step;
            }
        }
    }
}
