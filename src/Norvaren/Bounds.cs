/*
 * Clamps a point so that it stays inside this element's rect.
 */
using DG.Tweening;
using UnityEngine;

namespace Norvaren
{
    public class Bounds : Element
    {
        /// <summary>
        /// Clamp position.
        /// </summary>
        /// <param name="pos">Anchored position</param>
        /// <param name="worldSpace">World space position ignore anchors</param>
        public UnityEngine.Vector2 ClampPos(UnityEngine.Vector2 pos, bool worldSpace = false)
        {
            Vector2 center;
            if(worldSpace) center = rect.position;
            else center = rect.anchoredPosition;

            Rect r = rect.rect;
            if (worldSpace)
            {
                // In world space the local rect is scaled by 1/100 before comparing.
                r.x /= 100;
                r.y /= 100;
                r.width /= 100;
                r.height /= 100;
            }
            
            // The point is clamped relative to the rect's position. For example, with position
            // (10,0), rect -5..5 on both axes and pos (20,3), the offset (10,3) clamps to (5,3),
            // so (15,3) is returned.
            pos -= center;
            pos.x = Mathf.Clamp(pos.x, r.x, r.x + r.width);
            pos.y = Mathf.Clamp(pos.y, r.y, r.y + r.height);
            pos += center;

            return pos;
        }
    }
}
