/// <summary>
/// Physics layer numbers (not bit masks): they are assigned to and compared with gameObject.layer.
/// </summary>
public static class GameManager
{
    public const int LAYER_MASK_STOP = 8;
    public const int LAYER_MASK_VEHICLE = 9;
    public const int LAYER_MASK_PLAYER = 10;
    public const int LAYER_MASK_ROAD = 11;
}
