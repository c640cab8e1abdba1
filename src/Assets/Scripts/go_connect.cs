/*
 * Opens one ActiveMQ connection and session in Start, then publishes each object change as a text
 * message on the topic "go_connect". SendMsg is static, but it needs Start to have run first,
 * because producer and session are set there.
 */
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using UnityEngine;

/// <summary>
/// 与其他客户端的消息：连接ActiveMQ（all_project.url_activemq），把物体的变化发到编辑器共用的主题
/// </summary>
public class go_connect : MonoBehaviour
{
    public static ISession session;
    public static IConnection connection;
    static IMessageProducer producer;

    void Start()
    {
        IConnectionFactory factory = new ConnectionFactory(all_project.url_activemq);
        connection = factory.CreateConnection();
        connection.Start();
        session = connection.CreateSession();
        producer = session.CreateProducer(session.GetTopic("go_connect"));
    }

    /// <summary>
    /// 发送物体的变化：物体的uuid（没有则用名称）、操作和它的位置、旋转、缩放，一行一项
    /// </summary>
    /// <param name="target_obj">变化的物体</param>
    /// <param name="op">操作</param>
    public static void SendMsg(GameObject target_obj, string op)
    {
        string uuid = target_obj.name;
        // The last child whose name starts with "uuid:" supplies the id, with that five-character
        // prefix cut off. With no such child, the object's own name is used.
        foreach (Transform child in target_obj.transform)
        {
            if (child.name.StartsWith("uuid:"))
            {
                uuid = child.name.Substring(5);
            }
        }
        string msg = "uuid:" + uuid + "\n"
            + "op:" + op + "\n"
            + "position:" + Vec(target_obj.transform.position) + "\n"
            + "rotation:" + Vec(target_obj.transform.eulerAngles) + "\n"
            + "scale:" + Vec(target_obj.transform.localScale);
        producer.Send(session.CreateTextMessage(msg));
    }

    static string Vec(Vector3 v)
    {
        // The round-trip format "R" writes each float with enough digits to be parsed back to the
        // same value.
        return v.x.ToString("R") + "," + v.y.ToString("R") + "," + v.z.ToString("R");
    }
}
