/// <summary>
/// The eight grid directions. N is +y on the grid (world +z) and E is +x.
/// </summary>
public enum Directions
{
    N,
    NE,
    E,
    SE,
    S,
    SW,
    W,
    NW
}
