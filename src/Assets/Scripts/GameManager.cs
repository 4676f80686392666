/*
 * On Awake, spawns the assigned player prefab at this object's position with identity rotation and
 * clears the shared FireEnergy flag.
 */
using UnityEngine;

namespace ProjectAsteroid{
    public class GameManager : MonoBehaviour
    {
        [SerializeField] GameObject player;

        [SerializeField] CharacterActionsData CharacterActionsData;

        void Awake()
        {
            Instantiate(player, transform.position, Quaternion.identity); 
            CharacterActionsData.FireEnergy = false;
        }

        void Start()
        {

        }


        void Update()
        {
        }
    }
}
