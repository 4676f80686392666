/*
 * Builds a small level and a player template in code, injects one shared pair of data assets into
 * every field of their type, hands the level roots to the engine, then turns each input line into
 * held keys and a run of fixed frames. The constructor builds, Load makes the roots live, and Run
 * steps whatever is live. The player is not a root: Player and Status look for a live object named
 * Player(Clone), so they work only once the template given to the GameManager has been
 * instantiated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ProjectAsteroid.Example
{
    // Unity's part: builds the scene and the templates in code, sets every serialized field as the inspector would,
    // loads the scene, then runs frames of 0.02 s with the keys and mouse axes that the typed lines hold.
    public class Game
    {
        #region Fields
        public const float FrameTime = 0.02f;
        public const int GroundLayer = 8;
        /// <summary>
        /// With NonPublic, GetFields returns private fields declared on the type itself but not
        /// those of its base classes, so Inspect cannot set an inherited private field.
        /// </summary>
        private const BindingFlags Serialized = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Inspect puts these same two instances into every field of their type, so all components,
        /// and Status, share their state.
        /// </summary>
        public readonly CharacterActionsData Actions = ScriptableObject.CreateInstance<CharacterActionsData>();
        public readonly CharacterAbilities Abilities = ScriptableObject.CreateInstance<CharacterAbilities>();
        private readonly GameObject[] scene;
        #endregion

        #region Scene
        public Game()
        {
            Inspect(Actions, "moveSpeed", 5f, "crouchMoveSpeed", 2f, "jumpForce", 6f, "jumpAirControl", 0.1f,
                "lowJumpMultiplier", 2f, "fallMultiplier", 2.5f, "maxJumps", 2f, "currentJumps", 2f,
                "dodgeForce", 2000f, "dodgeActionTimer", 0.3f, "rotationSpeed", 2f,
                "cameraYAxisNegativeClamp", -35f, "cameraYAxisPositiveClamp", 60f, "playerSpeedRotation", 10f,
                "groundDistance", 0.2f, "ceilingDistance", 0.5f, "capsuleResetCenter", 1f, "capsuleResetHeight", 2f,
                "capsuleShrinkCenter", 0.5f, "capsuleShrinkHeight", 1f);
            Inspect(Abilities, "slideUnlocked", true, "sliderActionTimer", 0.5f, "slideForce", 500f,
                "maxNumPlatform", 2, "currentNumPlatform", 2);

            // The collider sits at position plus centerY: size y 1 with center -0.5 spans y -1 to
            // 0, so the ground's top is at y 0, and the moving platform's, built the same way, is
            // at y 1.
            GameObject ground = Box("Ground", Vector3.zero, new Vector3(40f, 1f, 40f), -0.5f);
            ground.tag = "Ground";
            GameObject movingPlatform = Box("MovingPlatform", new Vector3(0f, 1f, 6f), new Vector3(3f, 1f, 3f), -0.5f);
            Inspect(movingPlatform.AddComponent<PlatformHorizontal>(), "platformSpeed", 2f, "platformHorizontalDistance", 3f);
            // Center +0.5 spans y 1.8 to 2.8, so the ceiling's underside is below y 2, the top of
            // a player capsule (center 1, height 2) standing on the ground.
            GameObject ceiling = Box("Ceiling", new Vector3(0f, 1.8f, -6f), new Vector3(4f, 1f, 4f), 0.5f);
            GameObject flip = Child("FlipPlatform", null, new Vector3(12f, 2f, 0f));
            Inspect(flip.AddComponent<PlatformFlip>(), "platformRotateSpeed", 45f);
            GameObject rotato = Child("RotatoPlatform", null, new Vector3(12f, 2f, 6f));
            rotato.AddComponent<Rotato>();
            GameObject manager = Child("GameManager", null, Vector3.zero);
            Inspect(manager.AddComponent<GameManager>(), "player", PlayerTemplate());
            scene = new[] { ground, movingPlatform, ceiling, flip, rotato, manager };
        }

        /// <summary>
        /// Objects made here are never loaded. When the player is instantiated, references into its
        /// own hierarchy, such as the camera controller's target and the power sphere's target, are
        /// redirected to the copy. The separate templates made here (projectile, platform, dash
        /// ghost, edge sphere) stay shared by every copy.
        /// </summary>
        private GameObject PlayerTemplate()
        {
            var projectile = new GameObject("EnergyProjectile");
            projectile.AddComponent<Rigidbody>().useGravity = false;
            projectile.AddComponent<EnergyProjectile>();

            RuntimeAnimatorController controller =
                RuntimeAnimatorController.Load(Path.Combine(AppContext.BaseDirectory, "Assets", "Animations", "Player.controller"));
            // Fills the asset fields of the controller's own behaviours; each Animator copies
            // these on its first step and carries only public and [SerializeField] fields, so only
            // those keep what is injected here.
            foreach (StateMachineBehaviour behaviour in controller.behaviours)
            {
                Inspect(behaviour);
            }
            controller.behaviours.OfType<CharacterStatePlatformJump>().Single().platform = Box("Platform", Vector3.zero, new Vector3(2f, 0.2f, 2f), -0.1f);
            Inspect(controller.behaviours.OfType<CharacterStateDodge>().Single(), "EffectDash", new GameObject("DashGhost"));

            var player = new GameObject("Player");
            CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
            // Center 1 and height 2 give bounds from y 0 to 2 above the origin, so the origin is
            // at the feet.
            capsule.center = new Vector3(0f, 1f, 0f);
            capsule.height = 2f;
            capsule.radius = 0.5f;
            player.AddComponent<Rigidbody>();
            Inspect(player.AddComponent<CharacterController>());
            Inspect(player.AddComponent<CharacterRayCast>(), "raycastEdgeSphere", new GameObject("EdgeSphere"), "layerMaskGround", (LayerMask)(1 << GroundLayer));
            Inspect(player.AddComponent<KeyboardInput>());
            player.AddComponent<Animator>().runtimeAnimatorController = controller;
            GameObject cameraTarget = Child("CameraTarget", player, new Vector3(0f, 1.6f, 0f));
            GameObject camera = Child("Camera", cameraTarget, new Vector3(0f, 1.6f, -4f));
            Inspect(camera.AddComponent<CharacterCameraController>(), "target", cameraTarget.transform, "player", player.transform);
            GameObject powerSphere = Child("PowerSphere", player, new Vector3(0.5f, 1.2f, 0.5f));
            Inspect(powerSphere.AddComponent<PowerSphere>(), "energy", projectile, "target", camera);
            return player;
        }

        private static GameObject Box(string name, Vector3 position, Vector3 size, float centerY)
        {
            GameObject box = Child(name, null, position);
            box.layer = GroundLayer;
            BoxCollider collider = box.AddComponent<BoxCollider>();
            collider.size = size;
            collider.center = new Vector3(0f, centerY, 0f);
            return box;
        }

        private static GameObject Child(string name, GameObject parent, Vector3 position)
        {
            var child = new GameObject(name);
            child.transform.position = position;
            child.transform.parent = parent?.transform;
            return child;
        }

        // Unity's inspector: the data assets on every field of their type, then the named fields.
        private T Inspect<T>(T target, params object[] namesAndValues)
        {
            // Only a field whose declared type is exactly one of the two asset types matches; the
            // named pairs are set afterwards, so a pair naming such a field overrides the shared
            // asset.
            foreach (FieldInfo field in target.GetType().GetFields(Serialized))
            {
                if (field.FieldType == typeof(CharacterActionsData))
                {
                    field.SetValue(target, Actions);
                }
                else if (field.FieldType == typeof(CharacterAbilities))
                {
                    field.SetValue(target, Abilities);
                }
            }
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                target.GetType().GetField((string)namesAndValues[i], Serialized).SetValue(target, namesAndValues[i + 1]);
            }
            return target;
        }
        #endregion

        #region Frames
        public int Frames { get; private set; }
        public GameObject Player => Find(Engine.Live, "Player(Clone)");

        /// <summary>
        /// Engine.Load first clears the live list, timers and input, then takes these same objects
        /// again, so a second Load keeps their moved positions and set fields; Awake is sent again,
        /// but Start is not, since the started flags are not cleared.
        /// </summary>
        public void Load() => Engine.Load(scene);

        public static GameObject Find(IEnumerable<GameObject> objects, string name) => objects.FirstOrDefault(o => o.name == name);

        public int Count(string name) => Engine.Live.Count(o => o.name == name);

        // A line is [frames] [keys...] [MouseX=n] [MouseY=n]: the keys are held that many frames, with those mouse axes.
        public string Run(string line)
        {
            // Example: "10 W Space MouseX=1.5" runs 10 frames holding W and Space with Mouse X 1.5
            // and Mouse Y 0; "Space" alone or an empty line runs 1 frame; a count of 0 or less
            // runs none.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool counted = int.TryParse(words.FirstOrDefault(), out int count);
            int frames = counted ? count : 1;
            var keys = new List<KeyCode>();
            float mouseX = 0f;
            float mouseY = 0f;
            foreach (string word in words.Skip(counted ? 1 : 0))
            {
                // Names match exactly and case-sensitively, so "w" is unknown, and so is a number
                // after the first word.
                if (Enum.GetNames(typeof(KeyCode)).Contains(word))
                {
                    keys.Add(Enum.Parse<KeyCode>(word));
                }
                else if (word.StartsWith("MouseX=") && float.TryParse(word.Substring(7), NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
                {
                    mouseX = x;
                }
                else if (word.StartsWith("MouseY=") && float.TryParse(word.Substring(7), NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                {
                    mouseY = y;
                }
                else
                {
                    Console.Error.WriteLine($"unknown word: {word}");
                }
            }
            // Replaces the keys held before, so a key missing from this line is released; a key
            // not held on the previous line reads as down on the first of these frames only.
            Input.Set(keys, mouseX, mouseY);
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(FrameTime);
                Frames++;
            }
            return Status();
        }

        public string Status()
        {
            GameObject player = Player;
            string spawned = string.Join(", ", Engine.Live.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name).Select(g => $"{g.Key} x{g.Count()}"));
            // Throws when no Player(Clone) is live; the state name prints empty until the player's
            // Animator first steps.
            return $"frame {Frames} {player.GetComponent<Animator>().stateName} position {player.transform.position} forward {player.transform.forward} " +
                $"grounded {Actions.IsGrounded} ceiling {Actions.IsCeiling} jumps {Actions.CurrentJumps} platforms {Abilities.CurrentNumPlatform} " +
                $"fire {Actions.FireEnergy} parent {player.transform.parent?.gameObject.name ?? "none"} spawned {spawned}";
        }

        public static void Main()
        {
            var game = new Game();
            game.Load();
            for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                Console.WriteLine(game.Run(line));
            }
        }
        #endregion
    }
}
