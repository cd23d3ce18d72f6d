/// <summary>
/// The colour a Game33 signal light shows.
/// </summary>
public enum LG
{
    Red,
    Green
}
