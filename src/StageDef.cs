/// <summary>
/// Stage-wide constants: physics layer numbers, the bit masks built from them, and distances,
/// angles and counts used for culling, respawning and driving.
/// </summary>
public static class StageDef
{
    public const int NONE_INDEX = -1;

    // Layer
    public const int LAYER_FX = 1;
    /// <summary>
    /// Unity layer indices run from 0 to 31. Each mask below sets the bit 1 &lt;&lt; layer for
    /// every layer it includes.
    /// </summary>
    public const int LAYER_BUSSTOP = 8;
    public const int LAYER_VEHICLE = 9;
    public const int LAYER_PLAYER = 10;
    public const int LAYER_AREA = 11;
    public const int LAYER_CONTROLLER = 12;
    public const int LAYER_STRUCTURE = 13;
    public const int LAYER_PASSENGER = 14;
    public const int LAYER_DECOR = 15;
    public const int LAYER_FLOOR = 16;

    // BusStop
    public const int HITLAYER_BUSSTOP = 1 << LAYER_BUSSTOP;

    // 충돌시킬 레이어
    public const int HITLAYER_ACTOR = (1 << LAYER_PLAYER) + (1 << LAYER_VEHICLE);

    /// <summary>
    /// A sum of distinct single bits acts like bitwise OR. Here bits 9, 10, 13, 14 and 15 give
    /// 512+1024+8192+16384+32768 = 58880.
    /// </summary>
    public const int HITLAYER_COLLIDER = (1 << LAYER_VEHICLE) + (1 << LAYER_PLAYER) + (1 << LAYER_STRUCTURE) +
        (1 << LAYER_PASSENGER) + (1 << LAYER_DECOR);

    /// <summary>
    /// Single-layer masks: 1 &lt;&lt; 10 is 1024 and 1 &lt;&lt; 9 is 512.
    /// </summary>
    public const int HITLAYER_PLAYER = 1 << LAYER_PLAYER;
    public const int HITLAYER_VEHICLE = 1 << LAYER_VEHICLE;

    //승객 무게 질량충돌계산
    public const float PASSENGER_MASS = 100.0f;

    // Passeger Type
    public const int MAX_PASSENGER_TYPE = 16;

    // 정차시 속도가 작아진다
    public const float DRIVE_STOP_VELOCITY = 0.25f;
    public const float OCCULDE_SIZE = 25.0f;

    public const float DRIVE_ANGLE = 40.0f; // 꺾어지는 각도

    // 스톱 아이콘 어두워짐
    public const float CULL_ICON_RANGE = 50.0f;

    // 승객 어두워짐
    public const float CULL_PASSENGER_RANGE = 100.0f;

    // 이모티콘 어두워짐
    public const float CULL_EMOTICON_RANGE = 50.0f;

    // 건물 비활성화
    public const float CULL_STRUCT_RENDERER_DIST = 300.0f;
    public const float CULL_VEHICLE_RENDERER_DIST = 175.0f;

    // 자동차 RangeOut, RangeRespawn
    public const float VEHICLE_RANGE_OUT_DIST = 250.0f;
    public const float VEHICLE_RANGE_RESPAWN_DIST = 200.0f;

    // 천장 간격 이상이면 Collider Disable
    public const float COLLISION_CULL_DIST = 50.0f;

    // Cull OFF
    public const float CULL_BACK_DIST = 40.0f;
    public const float CULL_CAM_ANGLE = 85.0f;

    public const int CULL_ONE_FRAME_COUNT = 55;
}
