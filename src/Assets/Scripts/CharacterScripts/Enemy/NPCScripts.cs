/*
 * Holds an enemy's health as a ScriptableObject asset, created from the NPC/Enemy menu.
 */
using UnityEngine;

namespace Enemy
{
    [CreateAssetMenu(fileName = "EnemyStats", menuName = "NPC/Enemy")]
    public class NPCScripts : ScriptableObject
    {
        [SerializeField]
        private int enemyHealth;

        public int EnemyHealth
        {
            get => enemyHealth; set => enemyHealth = value;
        }
    }
}
