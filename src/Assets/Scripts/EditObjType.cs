/// <summary>
/// 编辑对象的类型
/// </summary>
public enum EditObjType
{
    Text,
    Image
}
