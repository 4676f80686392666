/*
 * Tests the example's player, camera and platforms by loading its scene into a Game and driving
 * frames with short text lines; each string passed to Run reads as a frame count, held key names
 * or MouseX=/MouseY= values. Each test builds a fresh Game through Load, can change the Actions or
 * Abilities data before or between runs, then reads the player's Animator state, transform and
 * capsule or looks up scene objects by name. The Input stub's held and heldBefore sets decide
 * presses, so a key kept across two lines is held but no longer pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectAsteroid;
using ProjectAsteroid.Example;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectAsteroid.Tests
{
    // Each test loads the example's scene and runs its frames through typed lines, as a user does.
    public class GameTests
    {
        /// <summary>
        /// The callback runs after the Game is built and before Load, so the scene's start-up code
        /// sees its changes; one test sets FireEnergy to true this way to check that start-up
        /// clears it.
        /// </summary>
        private static Game Load(Action<Game> beforeLoad = null)
        {
            var game = new Game();
            beforeLoad?.Invoke(game);
            game.Load();
            return game;
        }

        /// <summary>
        /// The player's state is read from the Animator's stateName, so the state tests compare
        /// against these names.
        /// </summary>
        private static string State(Game game) => game.Player.GetComponent<Animator>().stateName;

        private static Vector3 Position(Game game) => game.Player.transform.position;

        private static float Height(Game game) => game.Player.GetComponent<CapsuleCollider>().height;

        private static GameObject Find(string name) => Game.Find(Engine.Live, name);

        // The states one frame after another.
        private static List<string> States(Game game, int frames) =>
            Enumerable.Range(0, frames).Select(_ => { game.Run("1"); return State(game); }).ToList();

        /// <summary>
        /// Both ends are inclusive, so 3.9 with the default tolerance accepts anything from 3.89 to
        /// 3.91.
        /// </summary>
        private static void AssertNear(float expected, float actual, float tolerance = 0.01f) =>
            Assert.InRange(actual, expected - tolerance, expected + tolerance);

        [Fact]
        public void Start_SpawnsThePlayerAtTheGameManagerAndClearsFireEnergy()
        {
            Game game = Load(g => g.Actions.FireEnergy = true);

            Assert.Equal(1, game.Count("Player(Clone)"));
            // The two positions are compared by their printed form rather than as Vector3 values.
            Assert.Equal(Find("GameManager").transform.position.ToString(), Position(game).ToString());
            Assert.False(game.Actions.FireEnergy);
        }

        [Fact]
        public void KeyboardInput_MapsHeldAndPressedKeysIntoTheActionsData()
        {
            Game game = Load();

            // W and S together cancel each other, so neither forward nor back is set, while every
            // other key is a fresh press this frame.
            game.Run("W S D Space C LeftShift Mouse0");
            Assert.False(game.Actions.MoveForward || game.Actions.MoveBack);
            Assert.True(game.Actions.MoveRight && game.Actions.Jump && game.Actions.Crouch && game.Actions.Dodge && game.Actions.FireEnergy);

            // Space and LeftShift stay held from the line before, so GetKeyDown is false and Jump
            // and Dodge clear; Crouch and FireEnergy stay set because C and Mouse0 are still down,
            // and D with A cancel out.
            game.Run("D A Space C LeftShift Mouse0");
            Assert.False(game.Actions.MoveRight || game.Actions.MoveLeft || game.Actions.Jump || game.Actions.Dodge);
            Assert.True(game.Actions.Crouch && game.Actions.FireEnergy);

            // Releasing Mouse0 here is what GetButtonUp sees, since it was in heldBefore, so
            // FireEnergy clears.
            game.Run("A");
            Assert.True(game.Actions.MoveLeft);
            Assert.False(game.Actions.Crouch || game.Actions.FireEnergy);
        }

        [Fact]
        public void Camera_LocksTheCursorTurnsWithTheMouseAndClampsThePitch()
        {
            Game game = Load();
            Transform target = Find("CameraTarget").transform;

            game.Run("MouseX=10");
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
            // A MouseX of 10 turns the camera target by 20 degrees in one frame, while the
            // player's own forward stays along z.
            AssertNear(MathF.Sin(20f * MathF.PI / 180f), target.forward.x);
            AssertNear(1f, game.Player.transform.forward.z);

            // Pitch is clamped: a large push down stops at 60 degrees below level and a large push
            // up at 35 degrees above.
            game.Run("MouseY=-100");
            AssertNear(-MathF.Sin(60f * MathF.PI / 180f), target.forward.y);
            game.Run("MouseY=100");
            AssertNear(MathF.Sin(35f * MathF.PI / 180f), target.forward.y);

            game.Run("50 D");
            // Dividing by the square root of one minus y squared strips the pitch from the
            // target's forward, so after walking the player faces the camera's level heading.
            AssertNear(target.forward.x / MathF.Sqrt(1f - target.forward.y * target.forward.y), game.Player.transform.forward.x);
        }

        [Fact]
        public void RayCast_StandingOnTheGroundIsGroundedAndTheGroundRestoresPlatforms()
        {
            // The platform count starts at zero, and one grounded frame restores it to 2.
            Game game = Load(g => g.Abilities.CurrentNumPlatform = 0);

            game.Run("1");

            Assert.True(game.Actions.IsGrounded);
            Assert.False(game.Actions.IsCeiling);
            Assert.Equal(2, game.Abilities.CurrentNumPlatform);
        }

        [Fact]
        public void Walk_MovesAtMoveSpeedStraightAndDiagonallyThenIdles()
        {
            Game game = Load();

            game.Run("40 W");
            Assert.Equal("Movement", State(game));
            // Forty frames of W cover about 3.9 units, close to 0.1 per frame.
            AssertNear(3.9f, Position(game).z);

            game.Run("2");
            Assert.Equal("Idle", State(game));

            game.Run("21 S D");
            // The expected x works out to about 1.41; since S with D moves diagonally, z falls
            // from 3.9 by that same amount.
            AssertNear(2f * 0.1f * MathF.Sqrt(0.5f) * 10f, Position(game).x);
            AssertNear(3.9f - Position(game).x, Position(game).z);
        }

        [Fact]
        public void Jump_RisesFallsLandsAndGivesTheJumpsBack()
        {
            Game game = Load();

            game.Run("Space");
            List<string> states = States(game, 30);
            float top = Position(game).y;
            // Thirty frames in, one of the two jumps has been spent and the player is near the top
            // of the arc.
            Assert.Equal(1f, game.Actions.CurrentJumps);
            states.AddRange(States(game, 50));

            // Distinct keeps first-seen order, so this also checks the states come in this
            // sequence.
            Assert.Equal(new[] { "JumpPrep", "Jump", "Falling", "Landing", "Idle" }, states.Distinct());
            Assert.True(top > 1.5f);
            AssertNear(0f, Position(game).y);
            Assert.Equal(2f, game.Actions.CurrentJumps);
        }

        /// <summary>
        /// The key-free 40-frame line releases Space, so the second Space counts as a new press
        /// while the player is falling.
        /// </summary>
        private static void SpaceWhileFalling(Game game)
        {
            game.Run("Space");
            game.Run("40");
            game.Run("Space");
            game.Run("1");
        }

        [Fact]
        public void PlatformJump_CastsAPlatformAtTheFeetJumpsAgainAndAllowsNoThirdJump()
        {
            Game game = Load();

            SpaceWhileFalling(game);
            Assert.Equal("PlatformJump", State(game));
            Assert.Equal(1, game.Abilities.CurrentNumPlatform);
            // The cast platform appears within 0.1 of the player's height at the moment of the
            // second jump.
            AssertNear(Position(game).y, Find("Platform(Clone)").transform.position.y, 0.1f);
            float cast = Position(game).y;

            game.Run("25");
            Assert.True(Position(game).y > cast + 1f);
            Assert.Equal(0f, game.Actions.CurrentJumps);

            // With no jumps left, a third press starts no platform jump and casts no second
            // platform.
            game.Run("Space");
            game.Run("1");
            Assert.NotEqual("PlatformJump", State(game));
            Assert.Equal(1, game.Count("Platform(Clone)"));

            // The platform is gone after 150 frames, and after 100 more the player is back on the
            // ground with both platforms restored.
            game.Run("150");
            Assert.Equal(0, game.Count("Platform(Clone)"));
            game.Run("100");
            Assert.Equal(2, game.Abilities.CurrentNumPlatform);
        }

        [Fact]
        public void PlatformJump_WithNoPlatformLeftCastsNoneButJumps()
        {
            Game game = Load();
            game.Run("1");
            game.Abilities.CurrentNumPlatform = 0;

            SpaceWhileFalling(game);
            Assert.Equal("PlatformJump", State(game));
            game.Run("10");

            Assert.Equal(0, game.Count("Platform(Clone)"));
            Assert.Equal(0f, game.Actions.CurrentJumps);
        }

        [Fact]
        public void Crouch_ShrinksTheCapsuleMovesAtCrouchSpeedAndStandsUpAgain()
        {
            Game game = Load();

            game.Run("5 C");
            Assert.Equal("Crouching", State(game));
            // Crouching halves the capsule height from 2 to 1.
            Assert.Equal(1f, Height(game));

            game.Run("51 C W");
            Assert.Equal("CrouchMoving", State(game));
            // Fifty-one crouched frames cover about 2 units, against 3.9 for forty walking frames.
            AssertNear(2f, Position(game).z);

            game.Run("5");
            Assert.Equal("Idle", State(game));
            Assert.Equal(2f, Height(game));
        }

        [Fact]
        public void Crouch_UnderTheLowCeilingHoldsWhenCIsLetGo()
        {
            Game game = Load();

            game.Run("5 C");
            // Crouch-walking backwards for 125 frames brings the player under the low ceiling.
            game.Run("125 C S");
            Assert.True(game.Actions.IsCeiling);

            game.Run("10");
            // Under the ceiling, releasing C keeps the player crouched at height 1 instead of
            // standing.
            Assert.NotEqual("Idle", State(game));
            Assert.Equal(1f, Height(game));
        }

        [Fact]
        public void Slide_PushesForwardFasterThanWalkingThenCrouches()
        {
            Game game = Load();
            game.Run("20 W");
            float start = Position(game).z;

            game.Run("6 W C");
            Assert.Equal("Slide", State(game));
            // Walking covers about 0.6 units in six frames, so more than 0.8 shows the slide is
            // faster.
            Assert.True(Position(game).z - start > 0.8f);

            game.Run("25 C");
            Assert.Equal("Crouching", State(game));
        }

        [Fact]
        public void Slide_LockedGivesNoSlide()
        {
            Game game = Load(g => g.Abilities.SlideUnlocked = false);
            game.Run("20 W");

            // Same input as the slide test, but with the slide locked the player keeps walking.
            game.Run("6 W C");

            Assert.Equal("Movement", State(game));
        }

        [Fact]
        public void Dodge_PushesThatWayLeavesGhostsThatGoThenIdles()
        {
            Game game = Load();
            game.Run("20 D");
            // LeftShift is pressed here, and the dodge is measured from this frame's position.
            game.Run("D LeftShift");
            float start = Position(game).x;

            game.Run("D");
            Assert.Equal("Dodge", State(game));
            Assert.True(Position(game).x - start > 0.5f);
            // One dodge frame moves more than 0.5 units and leaves one ghost; after four more
            // frames the total is over 3 units.
            Assert.Equal(1, game.Count("DashGhost(Clone)"));

            game.Run("4 D");
            Assert.True(Position(game).x - start > 3f);

            game.Run("30");
            Assert.Equal("Idle", State(game));
            Assert.Equal(0, game.Count("DashGhost(Clone)"));
        }

        /// <summary>
        /// The timing of these lines decides where the moving platform is when the jump comes down;
        /// the Ride tests depend on the player landing on it.
        /// </summary>
        private static Game LandOnMovingPlatform()
        {
            Game game = Load();
            game.Run("60");
            game.Run("35 W");
            game.Run("W Space");
            game.Run("50 W");
            return game;
        }

        [Fact]
        public void Ride_LandedOnTheMovingPlatformIsCarriedUntilJumpingOff()
        {
            Game game = LandOnMovingPlatform();
            Transform platform = Find("MovingPlatform").transform;
            // Landing on the moving platform makes it the player's parent, which is how the player
            // gets carried.
            Assert.Same(platform, game.Player.transform.parent);
            float offset = Position(game).x - platform.position.x;
            float start = Position(game).x;

            game.Run("20");
            // The player's offset from the platform stays fixed even though the player has moved
            // more than 0.5 units in x.
            AssertNear(offset, Position(game).x - platform.position.x);
            Assert.True(MathF.Abs(Position(game).x - start) > 0.5f);

            game.Run("Space");
            game.Run("10");
            Assert.Null(game.Player.transform.parent);
        }

        [Fact]
        public void Ride_WalkingOffTheEdgeFalls()
        {
            Game game = LandOnMovingPlatform();

            // Walking forward off the platform edge leads to Falling within 40 frames and removes
            // the parent.
            Assert.Contains("Falling", Enumerable.Range(0, 40).Select(_ => { game.Run("W"); return State(game); }));
            Assert.Null(game.Player.transform.parent);
        }

        [Fact]
        public void Platforms_FlipAndRotatoTurnAboutZAndTheHorizontalOneGoesBackAndForth()
        {
            Game game = Load();

            game.Run("50");
            // After 50 frames the flip platform has turned 45 degrees about z, the rotating one 30
            // degrees, and the moving one is near x = -2.
            AssertNear(MathF.Sin(45f * MathF.PI / 180f), Find("FlipPlatform").transform.right.y);
            AssertNear(MathF.Sin(30f * MathF.PI / 180f), Find("RotatoPlatform").transform.right.y);
            AssertNear(-2f, Find("MovingPlatform").transform.position.x, 0.05f);

            game.Run("100");
            AssertNear(-0.08f, Find("MovingPlatform").transform.position.x, 0.05f);
        }

        [Fact]
        public void Fire_SpawnsProjectilesFacingTheCameraThatGoAfterATenthOfASecond()
        {
            Game game = Load();
            game.Run("MouseX=20");

            game.Run("Mouse0");
            GameObject projectile = Find("EnergyProjectile(Clone)");
            Vector3 camera = Find("Camera").transform.forward;
            // The projectile's forward is compared as printed text to the camera's forward, after
            // the earlier MouseX line turned the camera to the right.
            Assert.Equal(camera.ToString(), projectile.transform.forward.ToString());
            Assert.True(camera.x > 0.5f);

            game.Run("5");
            Assert.Equal(1, game.Count("EnergyProjectile(Clone)"));
            // Five frames later the projectile still exists and is more than 1 unit from the
            // PowerSphere; one more frame removes it.
            Assert.True((projectile.transform.position - Find("PowerSphere").transform.position).magnitude > 1f);

            game.Run("1");
            Assert.Equal(0, game.Count("EnergyProjectile(Clone)"));
        }
    }
}
