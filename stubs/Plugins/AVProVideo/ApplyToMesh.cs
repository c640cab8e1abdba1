// Stand-in for AVPro Video's ApplyToMesh component (the plug-in is not served here): it keeps the renderer that would show
// the video; with no decoding there is no frame to put on it.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class ApplyToMesh : MonoBehaviour
    {
        public MeshRenderer _mesh;
    }
}
