// Stand-in for Unity's UnityEngine.RectTransform (the engine is not rebuilt here): a 2D rectangle laid out in its parent's
// rectangle by anchors, pivot, anchoredPosition and sizeDelta. The Transform's localPosition holds the pivot's place in
// the parent's space, so anchoredPosition is localPosition less the anchor reference point; when a rectangle changes size,
// its own and its descendants' anchoredPositions are kept, as Unity keeps them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f), anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f), sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return anchorMinValue; } set { Edit(() => anchorMinValue = value); } }
        public Vector2 anchorMax { get { return anchorMaxValue; } set { Edit(() => anchorMaxValue = value); } }
        public Vector2 pivot { get { return pivotValue; } set { Edit(() => pivotValue = value); } }
        public Vector2 sizeDelta { get { return sizeDeltaValue; } set { Edit(() => sizeDeltaValue = value); } }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                var size = new Vector2(p.width * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x,
                                       p.height * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        Rect ParentRect() { return parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }

        // The point in the parent's space that anchoredPosition is measured from.
        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            return new Vector2(p.x + p.width * (anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x),
                               p.y + p.height * (anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y));
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(r.x + value.x, r.y + value.y, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDeltaValue.x * pivotValue.x, sizeDeltaValue.y * pivotValue.y); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1f - pivotValue.x), d.y * (1f - pivotValue.y));
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDeltaValue.x * (1f - pivotValue.x), sizeDeltaValue.y * (1f - pivotValue.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivotValue.x, d.y * pivotValue.y);
            }
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        // The rectangle on the screen: world space is screen pixels under an overlay canvas.
        internal Rect ScreenRect()
        {
            var c = new Vector3[4];
            GetWorldCorners(c);
            float x0 = Mathf.Min(Mathf.Min(c[0].x, c[1].x), Mathf.Min(c[2].x, c[3].x)), x1 = Mathf.Max(Mathf.Max(c[0].x, c[1].x), Mathf.Max(c[2].x, c[3].x));
            float y0 = Mathf.Min(Mathf.Min(c[0].y, c[1].y), Mathf.Min(c[2].y, c[3].y)), y1 = Mathf.Max(Mathf.Max(c[0].y, c[1].y), Mathf.Max(c[2].y, c[3].y));
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        // Changes the rectangle keeping the anchoredPosition of this and every rectangle under it.
        internal void Edit(Action change)
        {
            var kept = new List<(RectTransform, Vector2)>();
            Collect(this, kept);
            change();
            foreach (var (rt, ap) in kept) rt.anchoredPosition = ap;
        }
        static void Collect(Transform t, List<(RectTransform, Vector2)> kept)
        {
            if (t is RectTransform rt) kept.Add((rt, rt.anchoredPosition));
            foreach (Transform child in t.Children()) Collect(child, kept);
        }
    }
}
