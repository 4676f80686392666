/*
 * Stores sliding settings and a platform-charge count as a ScriptableObject asset.
 * CharacterController refills CurrentNumPlatform to MaxNumPlatform on ground contact, and
 * CharacterStatePlatformJump spends one charge per platform it spawns. Because the count lives in
 * the asset, everything that references the same asset draws from one pool.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    [CreateAssetMenu(fileName = "AbilityData", menuName = "Character/Abilities Data")]
    public class CharacterAbilities : ScriptableObject
    {
        [Header("Sliding")]
        [SerializeField]
        private bool slideUnlocked;

        [SerializeField]
        private float sliderActionTimer;

        [SerializeField]
        private float slideForce;

        
        [SerializeField]
        private int maxNumPlatform;

        [SerializeField]
        private int currentNumPlatform;
        #region GETSET

        public bool SlideUnlocked { get => slideUnlocked; set => slideUnlocked = value; }
        public float SliderActionTimer { get => sliderActionTimer; set => sliderActionTimer = value; }
        public float SlideForce { get => slideForce; set => slideForce = value; }
        public int MaxNumPlatform { get => maxNumPlatform; set => maxNumPlatform = value; }
        public int CurrentNumPlatform { get => currentNumPlatform; set => currentNumPlatform = value; }
        #endregion
    }
}
