// Stand-in for the Unity engine: a 2D body that the physics step moves (a pending MovePosition,
// else its velocity with drag). There is no collision response and no gravity.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_GravityScale = 1f;

        private Vector2 velocityValue;
        private Vector2 pendingForce;
        private bool hasPendingMove;
        private Vector2 pendingMove;

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static) velocityValue = Vector2.zero;
            }
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value < 0f ? 0f : value;
        }

        /// <summary>Kept as data: the stand-in applies no gravity.</summary>
        public float gravityScale
        {
            get => m_GravityScale;
            set => m_GravityScale = value;
        }

        /// <summary>The body's place: its transform's x and y.</summary>
        public Vector2 position
        {
            get => transform.position;
            set
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(value.x, value.y, p.z);
            }
        }

        /// <summary>Moves the body there at the next physics step.</summary>
        public void MovePosition(Vector2 position)
        {
            if (m_BodyType == RigidbodyType2D.Static) return;
            hasPendingMove = true;
            pendingMove = position;
        }

        /// <summary>Impulse changes the velocity at once; Force acts over the next physics step. Dynamic bodies only.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocityValue += force / m_Mass;
            else pendingForce += force;
        }

        /// <summary>One physics step of dt seconds.</summary>
        internal void Simulate(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static)
            {
                hasPendingMove = false;
                pendingForce = Vector2.zero;
                return;
            }
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                velocityValue += pendingForce / m_Mass * dt;
            }
            pendingForce = Vector2.zero;

            if (hasPendingMove)
            {
                hasPendingMove = false;
                position = pendingMove;
            }
            else if (velocityValue.x != 0f || velocityValue.y != 0f)
            {
                position = position + velocityValue * dt;
            }

            if (m_Drag > 0f) velocityValue *= 1f / (1f + m_Drag * dt);
        }
    }
}
