/// <summary>
/// 视频的形状 (in the order of the shape dropdown)
/// </summary>
public enum VideoShapeType
{
    Plane,
    Sphere,
    Cube
}

/// <summary>
/// 视频的触发方式
/// </summary>
public enum VideoTriggerType
{
    Auto,
    ToObject
}
