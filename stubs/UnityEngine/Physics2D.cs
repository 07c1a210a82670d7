// Stand-in of Unity's engine for running the game's scripts here: 2D physics and particles as recorded state.

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float rotation { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            velocity += force;
        }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
            transform = other.transform;
        }

        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject { get; }
        public Transform transform { get; }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { }
    }

    public class ParticleSystem : Component
    {
        public int PlayCount { get; private set; }

        public void Play()
        {
            PlayCount++;
        }
    }
}
