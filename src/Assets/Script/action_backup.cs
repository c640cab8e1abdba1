/*
 * Keeps an undo history of object transform edits. begin snapshots an object's position, euler
 * rotation and local scale before an edit. add_action measures the change afterwards and pushes
 * the snapshot onto a shared stack only if something changed. rollback_action pops the newest
 * snapshot and restores it. go_init must create the stack before add_action or rollback_action use
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class action_backup : MonoBehaviour
{

    public class op
    {
        public GameObject obj;
        public Vector3 postion;
        public Vector3 rotation;
        public Vector3 scale;
       

        public Vector3 delta_postion;
        public Vector3 delta_rotation;
        public Vector3 delta_scale;
    }
    public static op tem_op;
    public static Stack st;                                                     /*栈*/ 

    /// <summary>
    /// -1 means no edit is being recorded. begin sets it to 1 and returns null until add_action
    /// resets it, even when add_action receives that null.
    /// </summary>
    public static int once = -1;                                                /*保证一次移动只有一次记录*/
    public static void go_init()                                                /*go初始化 创建stack*/
    {
      
        st = new Stack();  
    }
    public static op begin(GameObject obj)                                      /*开始移动之前 记录物体数据 return op*/
    {
        if (once != -1)
            return null;
        once = 1;
        op m_op=new op();
        m_op.obj = obj;
        m_op.postion = obj.transform.position;
        m_op.rotation = obj.transform.eulerAngles;
        m_op.scale = obj.transform.localScale;
        

        return m_op;
    }
    public static void add_action(GameObject obj, op m_op)
    {
        if (m_op == null)
        {
            once = -1;
            return;
        }
        m_op.obj = obj;
        m_op.delta_postion = obj.transform.position - m_op.postion;
        m_op.delta_rotation = obj.transform.eulerAngles - m_op.rotation;
        m_op.delta_scale = obj.transform.localScale - m_op.scale;
       
        // For example, moving from (0,0,0) to (1,0,0) gives delta (1,0,0), so the snapshot is
        // pushed; an edit with no change records nothing.
        if (m_op.delta_postion != new Vector3(0, 0, 0)|| m_op.delta_rotation != new Vector3(0, 0, 0)|| m_op.delta_scale != new Vector3(0, 0, 0))
        st.Push(m_op);
   
        once = -1;
    }
    public static void rollback_action()
    {
        op m_op = new op();
        if (st.Count > 0)
        {
            m_op = (op)st.Pop();
            if (m_op != null && m_op.obj != null)
            {
                // The absolute recorded values are restored, not the deltas, so undos run newest
                // first.
                m_op.obj.transform.position = m_op.postion;
                m_op.obj.transform.eulerAngles = m_op.rotation;
                m_op.obj.transform.localScale = m_op.scale;
            }
        }
    }
}
