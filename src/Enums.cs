/// <summary>
/// State and direction values. None comes first in each, so it is every enum's default.
/// </summary>
public enum PlayerState
{
    None, Standing, Running, Falling, Jumping, WallJumping, Sliding, SecondJumping
};

public enum EnemyState
{
    None, Edle, Moving
}

public enum Direction
{
    None, Left, Right, Up, Down
}
