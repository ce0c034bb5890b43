using System;
using Garvedex.Events;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// Something a player can take control of.
    /// </summary>
    public class Controllable : MonoBehaviour
    {
        public Possessor Possessor { get; private set; }
        public bool IsPossessed => Possessor != null;

        public event Action OnPossessed;
        public event Action OnUnpossessed;

        /// <summary>
        /// OnUnpossessed is raised while the leaving possessor is still set, so its input can be
        /// let go of.
        /// </summary>
        internal void SetPossessor(Possessor possessor)
        {
            if (possessor == null)
            {
                OnUnpossessed?.Invoke();
                Possessor = null;
                return;
            }

            Possessor = possessor;
            OnPossessed?.Invoke();
        }
    }

    /// <summary>
    /// A player's hold on one Controllable at a time; every change goes out through EventQueue.
    /// </summary>
    public class Possessor : MonoBehaviour
    {
        public Player Player => GetComponent<Player>();
        public Controllable Controllable { get; private set; }

        public void Possess(Controllable controllable)
        {
            if (Controllable == controllable)
            {
                return;
            }

            if (Controllable != null)
            {
                Leave();
            }
            if (controllable.IsPossessed)
            {
                controllable.Possessor.Leave();
            }

            Controllable = controllable;
            controllable.SetPossessor(this);
            EventQueue.Enqueue(new PossessorPossessEvent { Possessor = this, Controllable = controllable });
        }

        public void Leave()
        {
            Controllable left = Controllable;
            if (left == null)
            {
                return;
            }

            EventQueue.Enqueue(new PossessorLeaveControllableEvent { Possessor = this, Controllable = left });
            EventQueue.Enqueue(new PossessorUnpossessEvent { Possessor = this, Controllable = left });
            Controllable = null;
            left.SetPossessor(null);
            EventQueue.Enqueue(new PossessorUnpossessedEvent { Possessor = this });
        }
    }

    /// <summary>
    /// A behaviour of a Controllable, driven by whoever possesses it; while nobody does, its Input
    /// has nothing pressed.
    /// </summary>
    public abstract class ControllableBehaviour : MonoBehaviour
    {
        private static readonly PlayerInput s_noInput = new(null);

        [SerializeField]
        protected Controllable _controllable;

        protected PlayerInput Input => _controllable != null && _controllable.IsPossessed ? _controllable.Possessor.Player.Input : s_noInput;

        protected virtual void Reset()
        {
            if (_controllable == null)
            {
                _controllable = GetComponentInParent<Controllable>();
            }
        }

        protected virtual void OnEnable()
        {
            _controllable.OnPossessed += OnPossessed;
            _controllable.OnUnpossessed += OnUnpossess;
            if (_controllable.IsPossessed)
            {
                OnPossessed();
            }
        }

        protected virtual void OnDisable()
        {
            _controllable.OnPossessed -= OnPossessed;
            _controllable.OnUnpossessed -= OnUnpossess;
            if (_controllable.IsPossessed)
            {
                OnUnpossess();
            }
        }

        protected virtual void OnPossessed()
        {
        }

        protected virtual void OnUnpossess()
        {
        }
    }

    /// <summary>
    /// Moves its body by the possessing player's movement input.
    /// </summary>
    public class Movement : ControllableBehaviour
    {
        [SerializeField]
        private MoveBody _moveBody = MoveBody.Rigidbody;

        [SerializeField]
        private Rigidbody _rigidbody;

        public float _speed = 1f;

        private void Update()
        {
            if (!_controllable.IsPossessed)
            {
                return;
            }

            Vector2 input = Input.Movement;
            Vector3 velocity = new Vector3(input.x, 0f, input.y) * (_speed * GameplayUtils.MoveSpeedMultiplier);
            if (_moveBody == MoveBody.Rigidbody)
            {
                _rigidbody.velocity = new Vector3(velocity.x, _rigidbody.velocity.y, velocity.z);
            }
            else
            {
                transform.position += velocity * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Grounded while any collider touches its trigger.
    /// </summary>
    public class GroundCheck : MonoBehaviour
    {
        private int _contacts;

        public bool IsGrounded => _contacts > 0;

        private void OnTriggerEnter(Collider other)
        {
            _contacts++;
        }

        private void OnTriggerExit(Collider other)
        {
            _contacts = Mathf.Max(0, _contacts - 1);
        }
    }

    /// <summary>
    /// An effect on something for a time, such as being wet or dizzy.
    /// </summary>
    public class StatusEffect
    {
    }
}
