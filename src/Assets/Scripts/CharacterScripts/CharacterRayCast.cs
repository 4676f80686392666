/*
 * Builds probe points around the character's capsule once in Awake, then casts short rays from
 * them every frame to decide whether the character stands on ground or is under a ceiling. Awake
 * reads the collider's world bounds and spawns edge-sphere prefabs just above its bottom and below
 * its top. It then adds evenly spaced spheres between them and parents them all to the character,
 * so they move with it. Update raycasts down from bottomSpheres and up from topSpheres against
 * layerMaskGround and writes both results into the shared CharacterActionsData asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterRayCast : MonoBehaviour
    {
        [SerializeField]
        private GameObject raycastEdgeSphere;

        [SerializeField]
        private LayerMask layerMaskGround;

        [SerializeField]
        private CharacterActionsData characterActions;

        //private
        private CapsuleCollider CapsuleCollider;
        /// <summary>
        /// Edges of the capsule's world bounds, filled by GetColliderPositions; they hold the
        /// values from Awake and are not refreshed as the character moves.
        /// </summary>
        private float front;
        private float back;
        private float left;
        private float right;
        private float bottom;
        private float top;

        //list
        public List<GameObject> bottomSpheres = new List<GameObject>();
        /// <summary>
        /// Holds 7 ray origins after Awake (3 edge spheres plus 4 generated); bottomSpheres above
        /// ends with 16 (4 edge spheres plus 12 generated).
        /// </summary>
        public List<GameObject> topSpheres = new List<GameObject>();

        //raydistances
        private float groundDistance;
        /// <summary>
        /// Both ray lengths are copied from the asset once in Awake, so later changes to
        /// GroundDistance or CeilingDistance don't affect the casts.
        /// </summary>
        private float ceilingDistance;


        void Awake()
        {

            // Must run first, because every sphere position below is derived from the bounds it
            // stores.
            GetColliderPositions();

            AddingSpheresBottom(out GameObject bottomFront, out GameObject bottomBack, out GameObject bottomLeft, out GameObject bottomRight);

            AddingSpheresTop(out GameObject topFront, out GameObject topBack, out GameObject topLeft, out GameObject topRight);


            // Parenting after Instantiate keeps each sphere's world position, so its offset from
            // the character is fixed from here on and it follows the character.
            SetSpheresToBottom(bottomFront, bottomBack, bottomLeft, bottomRight);

            SetSpheresToTop(topFront, topBack, topLeft, topRight);


            BottomList(bottomFront, bottomBack, bottomLeft, bottomRight);

            TopList(topBack, topLeft, topRight);

            // The spacing comes from the edge spheres' actual positions, so this step must follow
            // their creation.
            BottomSpheresMagnitude(bottomFront, bottomBack, bottomLeft, bottomRight, out float bottomBackFront, out float bottomLeftRight);

            float topLeftRight = TopSphereMagnitude(topLeft, topRight);

            GenerateSpheresBottom(bottomBack, bottomLeft, bottomBackFront, bottomLeftRight);

            GenerateSpheresTop(topLeft, topLeftRight);

            AssignRayDistances();
        }
        private void GenerateSpheresTop(GameObject topLeft, float topLeftRight)
        {
            // Four spheres step right from topLeft. With a capsule 1 wide the spacing is 0.25,
            // giving offsets 0, 0.25, 0.5 and 0.75 from left, so the first sphere lands on topLeft
            // itself.
            for (int i = 0; i < 4; i++)
            {
                Vector3 newPos = topLeft.transform.position + Vector3.right * topLeftRight * i;
                GameObject spherePos = CreateEdgeSphere(newPos);
                spherePos.transform.parent = gameObject.transform;
                topSpheres.Add(spherePos);
            }
        }
        private void GenerateSpheresBottom(GameObject bottomBack, GameObject bottomLeft, float bottomBackFront, float bottomLeftRight)
        {
            // Each pass places one sphere on the back-to-front line and one on the left-to-right
            // line. With depth and width 1 the spacing is 1/6, so i from 0 to 5 gives offsets 0 to
            // about 0.833. At i = 0 the spheres sit on bottomBack and bottomLeft, and the last
            // step stops short of front and right, where edge spheres already are.
            for (int i = 0; i < 6; i++)
            {
                Vector3 newPosZ = bottomBack.transform.position + Vector3.forward * bottomBackFront * i;
                Vector3 newPosX = bottomLeft.transform.position + Vector3.right * bottomLeftRight * i;

                GameObject spherePosZ = CreateEdgeSphere(newPosZ);
                GameObject spherePosX = CreateEdgeSphere(newPosX);
                spherePosZ.transform.parent = gameObject.transform;
                spherePosX.transform.parent = gameObject.transform;
                bottomSpheres.Add(spherePosZ);
                bottomSpheres.Add(spherePosX);
            }
        }
        private static float TopSphereMagnitude(GameObject topLeft, GameObject topRight)
        {
            // Splits the left-right distance into quarters; a zero width gives spacing 0, which
            // stacks all four spheres on topLeft.
            return (topLeft.transform.position - topRight.transform.position).magnitude / 4f;
        }
        private static void BottomSpheresMagnitude(GameObject bottomFront, GameObject bottomBack, GameObject bottomLeft, GameObject bottomRight, out float bottomBackFront, out float bottomLeftRight)
        {
            // Each pair differs along a single world axis, so each magnitude equals the full depth
            // or width, divided here into sixths.
            bottomBackFront = (bottomFront.transform.position - bottomBack.transform.position).magnitude / 6;
            bottomLeftRight = (bottomLeft.transform.position - bottomRight.transform.position).magnitude / 6;
        }
        private void TopList(GameObject topBack, GameObject topLeft, GameObject topRight)
        {

            topSpheres.Add(topBack);
            topSpheres.Add(topLeft);
            topSpheres.Add(topRight);
        }
        private void BottomList(GameObject bottomFront, GameObject bottomBack, GameObject bottomLeft, GameObject bottomRight)
        {
            bottomSpheres.Add(bottomFront);
            bottomSpheres.Add(bottomBack);
            bottomSpheres.Add(bottomLeft);
            bottomSpheres.Add(bottomRight);
        }
        private void SetSpheresToTop(GameObject topFront, GameObject topBack, GameObject topLeft, GameObject topRight)
        {
            topFront.transform.parent = gameObject.transform;
            topBack.transform.parent = gameObject.transform;
            topLeft.transform.parent = gameObject.transform;
            topRight.transform.parent = gameObject.transform;
        }
        private void SetSpheresToBottom(GameObject bottomFront, GameObject bottomBack, GameObject bottomLeft, GameObject bottomRight)
        {
            bottomFront.transform.parent = gameObject.transform;
            bottomBack.transform.parent = gameObject.transform;
            bottomLeft.transform.parent = gameObject.transform;
            bottomRight.transform.parent = gameObject.transform;


        }
        private void AddingSpheresTop(out GameObject topFront, out GameObject topBack, out GameObject topLeft, out GameObject topRight)
        {
            // Top spheres sit 0.38 below the bounds' top and bottom spheres 0.1 above the bottom,
            // so ray origins start inside the capsule's height. Front and back use the transform's
            // x, and left and right use its z.
            topFront = CreateEdgeSphere(new Vector3(transform.position.x, top-0.38f, front));
            topBack = CreateEdgeSphere(new Vector3(transform.position.x, top - 0.38f, back));
            topLeft = CreateEdgeSphere(new Vector3(left, top - 0.38f, transform.position.z));
            topRight = CreateEdgeSphere(new Vector3(right, top - 0.38f, transform.position.z));
        }
        private void AddingSpheresBottom(out GameObject bottomFront, out GameObject bottomBack, out GameObject bottomLeft, out GameObject bottomRight)
        {
            bottomFront = CreateEdgeSphere(new Vector3(transform.position.x, bottom + 0.1f, front));
            bottomBack = CreateEdgeSphere(new Vector3(transform.position.x, bottom + 0.1f, back));
            bottomLeft = CreateEdgeSphere(new Vector3(left, bottom + 0.1f, transform.position.z));
            bottomRight = CreateEdgeSphere(new Vector3((right), bottom + 0.1f, transform.position.z));
        }
        private void GetColliderPositions()
        {
            // Collider.bounds is a world-space axis-aligned box, so front/back run along world z
            // and left/right along world x whatever way the character faces. A CapsuleCollider
            // must be on this object.
            CapsuleCollider = GetComponent<CapsuleCollider>();
            front = CapsuleCollider.bounds.center.z + CapsuleCollider.bounds.extents.z;
            back = CapsuleCollider.bounds.center.z - CapsuleCollider.bounds.extents.z;
            left = CapsuleCollider.bounds.center.x - CapsuleCollider.bounds.extents.x;
            right = CapsuleCollider.bounds.center.x + CapsuleCollider.bounds.extents.x;
            bottom = CapsuleCollider.bounds.center.y - CapsuleCollider.bounds.extents.y;
            top = CapsuleCollider.bounds.center.y + CapsuleCollider.bounds.extents.y;
        }

        private void AssignRayDistances()
        {
            groundDistance = characterActions.GroundDistance;
            ceilingDistance = characterActions.CeilingDistance;
        }

        void Update()
        {
            // Runs every frame, so any reader of IsGrounded or IsCeiling on the asset sees this
            // component's latest result.
            characterActions.IsGrounded = IsGrounded();
            characterActions.IsCeiling = IsCeiling();
        }

        /// <summary>
        /// Draws each probe ray in the Scene view, red when it hits a collider within range and
        /// green otherwise; with empty lists nothing is drawn.
        /// </summary>
        private void OnDrawGizmos()
        {
            foreach (var item in bottomSpheres)
            {
                if (Physics.Raycast(item.transform.position, Vector3.down, out RaycastHit hit, groundDistance))
                {
                    Debug.DrawRay(item.transform.position, Vector3.down * groundDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(item.transform.position, Vector3.down * groundDistance, Color.green);
                }
            }



            foreach (var item in topSpheres)
            {
                if (Physics.Raycast(item.transform.position, Vector3.up, out RaycastHit hit, ceilingDistance))
                {
                    Debug.DrawRay(item.transform.position, Vector3.up * ceilingDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(item.transform.position, Vector3.up * ceilingDistance, Color.green);
                }
            }
        }
        /// <summary>
        /// Returns at the first probe that hits the ground layer within groundDistance, so one
        /// touching probe is enough; an empty list gives false.
        /// </summary>
        public bool IsGrounded()
        {
            foreach (var item in bottomSpheres)
            {
                if (Physics.Raycast(item.transform.position, Vector3.down, out RaycastHit hit, groundDistance, layerMaskGround))
                {
                    return true;
                }
            }

            return false;
        }
        public bool IsCeiling()
        {
            foreach (var item in topSpheres)
            {
                // Ceilings are found with the same layerMaskGround used for ground.
                if (Physics.Raycast(item.transform.position, Vector3.up, out RaycastHit hit, ceilingDistance, layerMaskGround))
                {
                    return true;
                }
            }

            return false;
        }

        public GameObject CreateEdgeSphere(Vector3 spherePostion)
        {
            // Spawns the prefab unparented at a world position with no rotation; the callers
            // parent it themselves.
            return Instantiate(raycastEdgeSphere, spherePostion, Quaternion.identity);
        }
    }
}
