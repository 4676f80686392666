/*
 * Character states whose names, via ToString, serve as the Animator's parameter names.
 */
namespace ProjectAsteroid{
    public enum CharacterStateEnum
    {
        Grounded,
        Ceiling,
        MoveForward,
        MoveBack,
        MoveRight,
        MoveLeft,
        Jumping,
        Crouching,
        Dodge,
        Falling,
        Landing,
        CastPlatform
    }
}
