/*
 * Finds the point on a closed outline, or on a single segment, that lies nearest to a given point,
 * clamping each projection to the segment's ends.
 */
using SIMULTAN.Data.SimMath;
using System;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.DragOperations
{
    public static class SnapPointToEdge
    {
        public static SimPoint GetClosestPointOnPolyline(SimPoint[] points, SimPoint point)
        {
            SimPoint closest = new SimPoint();
            for (int i = 0; i < points.Count(); i++)
            {
                SimPoint temp = new SimPoint();
                // The last point joins back to the first, closing the outline; a single point
                // forms a zero-length segment that yields that point.
                if (i == points.Count() - 1)
                {
                    temp = GetClosestPointOnLine(points[i], points[0], point);
                }
                else
                {
                    temp = GetClosestPointOnLine(points[i], points[i + 1], point);
                }
                double dist = (temp - point).Length;
                // The first candidate replaces the default starting value; later ones win only
                // when strictly nearer, so ties keep the earlier segment.
                if (closest == new SimPoint())
                    closest = temp;
                else
                    if (dist < (closest - point).Length)
                    closest = temp;
            }
            return closest;
        }

        public static SimPoint GetClosestPointOnLine(SimPoint start, SimPoint end, SimPoint p)
        {
            double lengthSquared = (start - end).LengthSquared;
            // colocated points
            if (lengthSquared == 0) return start;

            // Find projection of point p onto the line. 
            // It falls where t = [(p-v) . (w-v)] / |w-v|^2
            double t = ((p - start) * (end - start)) / lengthSquared;
            // Example: start (0,0), end (10,0) and p (3,4) give t = 30/100 = 0.3 and return (3,0),
            // while p (-2,5) gives t = -0.2 and returns start.
            if (t < 0) return start;
            if (t > 1) return end;
            return start + t * (end - start);
        }
    }
}
