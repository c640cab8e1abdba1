using Apache.NMS;
using UnityEngine;

/// <summary>
/// 与其他客户端的消息 (skeleton: issue 12 fills it in)
/// </summary>
public class go_connect : MonoBehaviour
{
    public static ISession session;
    public static IConnection connection;

    public static void SendMsg(GameObject target_obj, string op) { }
}
