/*
 * Acts as a shared blackboard between components. KeyboardInput writes the move, jump, crouch,
 * dodge and fire flags, and CharacterRayCast writes IsGrounded and IsCeiling.
 * CharacterCameraController reads the move flags and camera settings. Tuning values are serialized
 * so they are set on the asset in the Inspector, and the two methods apply the stored capsule
 * shapes to a collider.
 */
using UnityEngine;



namespace ProjectAsteroid
{
    [CreateAssetMenu(fileName = "ActionsData", menuName = "Character/Actions data")]
    public class CharacterActionsData : ScriptableObject
    {

        //private bools
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        
        [SerializeField]
        private bool jump;
        /// <summary>
        /// crouch and dodge, like the four move flags above, are not serialized, so they exist only
        /// at runtime and start false when the asset loads; jump is serialized.
        /// </summary>
        private bool crouch;
        private bool dodge;


        [Header("Movement Speed")]
        [SerializeField]
        private float moveSpeed;

        [SerializeField]
        private float crouchMoveSpeed;

        [Header("Jumping")]
        [SerializeField]
        private float jumpForce;

        [SerializeField]
        private float jumpAirControl;

        [SerializeField]
        private float lowJumpMultiplier;

        [SerializeField]
        private float fallMultiplier;

        [SerializeField]
        private float maxJumps;

        [SerializeField]
        private float currentJumps;
        
        
        [Header("Dodge/Dash")]
        [SerializeField]
        private float dodgeForce;

        [SerializeField]
        private float dodgeActionTimer;

        /// <summary>
        /// KeyboardInput sets this on the Fire1 press frame and clears it on the release frame, so
        /// it stays true while the button is held.
        /// </summary>
        [SerializeField]
        private bool fireEnergy;


        [Header("Camera Settings")]
        [SerializeField]
        private float rotationSpeed;

        /// <summary>
        /// Pitch limits in degrees: the negative clamp is passed to Mathf.Clamp as the minimum and
        /// the positive clamp as the maximum.
        /// </summary>
        [SerializeField]
        private float cameraYAxisNegativeClamp;

        [SerializeField]
        private float cameraYAxisPositiveClamp;

        /// <summary>
        /// Multiplied by Time.deltaTime to give the per-frame Slerp fraction when the player turns
        /// toward the camera yaw.
        /// </summary>
        [SerializeField]
        private float playerSpeedRotation;

        [Header("Raycast")]
        [SerializeField]
        private bool isGrounded;

        [SerializeField]
        private bool isCeiling;

        /// <summary>
        /// CharacterRayCast copies both ray lengths once in its Awake.
        /// </summary>
        [SerializeField]
        private float groundDistance;

        [SerializeField]
        private float ceilingDistance;

        /// <summary>
        /// Height and center-y pairs for a standing shape and a shrunk shape, applied by the two
        /// methods below.
        /// </summary>
        [Header("Capsule Collider settings")]
        [SerializeField]
        private float capsuleResetCenter;

        [SerializeField]
        private float capsuleResetHeight;

        [SerializeField]
        private float capsuleShrinkCenter;

        [SerializeField]
        private float capsuleShrinkHeight;
        #region GETSET
        public bool MoveForward { get => moveForward; set => moveForward = value; }
        public bool MoveBack { get => moveBack; set => moveBack = value; }
        public bool MoveRight { get => moveRight; set => moveRight = value; }
        public bool MoveLeft { get => moveLeft; set => moveLeft = value; }
        public bool Jump { get => jump; set => jump = value; }
        public bool Crouch { get => crouch; set => crouch = value; }
        public bool Dodge { get => dodge; set => dodge = value; }
        public float MoveSpeed { get => moveSpeed; set => moveSpeed = value; }
        public float CrouchMoveSpeed { get => crouchMoveSpeed; set => crouchMoveSpeed = value; }
        public float JumpForce { get => jumpForce; set => jumpForce = value; }
        public float JumpAirControl { get => jumpAirControl; set => jumpAirControl = value; }
        public float LowJumpMultiplier { get => lowJumpMultiplier; set => lowJumpMultiplier = value; }
        public float FallMultiplier { get => fallMultiplier; set => fallMultiplier = value; }
        public float MaxJumps { get => maxJumps; set => maxJumps = value; }
        public float CurrentJumps { get => currentJumps; set => currentJumps = value; }
        public float DodgeForce { get => dodgeForce; set => dodgeForce = value; }
        public float DodgeActionTimer { get => dodgeActionTimer; set => dodgeActionTimer = value; }
        public bool FireEnergy { get => fireEnergy; set => fireEnergy = value; }
        public float RotationSpeed { get => rotationSpeed; set => rotationSpeed = value; }
        public float CameraYAxisNegativeClamp { get => cameraYAxisNegativeClamp; set => cameraYAxisNegativeClamp = value; }
        public float CameraYAxisPositiveClamp { get => cameraYAxisPositiveClamp; set => cameraYAxisPositiveClamp = value; }
        public float PlayerSpeedRotation { get => playerSpeedRotation; set => playerSpeedRotation = value; }
        public bool IsGrounded { get => isGrounded; set => isGrounded = value; }
        public bool IsCeiling { get => isCeiling; set => isCeiling = value; }
        public float GroundDistance { get => groundDistance; set => groundDistance = value; }
        public float CeilingDistance { get => ceilingDistance; set => ceilingDistance = value; }
        public float CapsuleResetCenter { get => capsuleResetCenter; set => capsuleResetCenter = value; }
        public float CapsuleResetHeight { get => capsuleResetHeight; set => capsuleResetHeight = value; }
        public float CapsuleShrinkCenter { get => capsuleShrinkCenter; set => capsuleShrinkCenter = value; }
        public float CapsuleShrinkHeight { get => capsuleShrinkHeight; set => capsuleShrinkHeight = value; }
        #endregion

        /// <summary>
        /// Restores the standing shape. Only the center's y changes; x and z are kept from the
        /// collider's current center.
        /// </summary>
        public void ResetCapsuleCollider(CapsuleCollider capsuleCollider)
        {
            capsuleCollider.height = capsuleResetHeight;
            capsuleCollider.center = new Vector3(capsuleCollider.center.x, capsuleResetCenter, capsuleCollider.center.z);
        }
        /// <summary>
        /// Applies the shrunk shape the same way. For a y-axis capsule with height 1 and center
        /// 0.5, the bottom sits at 0.5 - 0.5 = 0, so the base stays put while the top drops.
        /// </summary>
        public void ShrinkCapsuleCollider(CapsuleCollider capsuleCollider)
        {
            capsuleCollider.height = capsuleShrinkHeight;
            capsuleCollider.center = new Vector3(capsuleCollider.center.x, capsuleShrinkCenter, capsuleCollider.center.z);
        }
    }
}
