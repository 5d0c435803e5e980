// Stand-in for the SplineMesh library: a small curve of its own, straight between the nodes that
// the scene sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SplineMesh
{
    public struct CurveSample
    {
        /// <summary>In the spline's own space.</summary>
        public Vector3 location;
        /// <summary>Faces along the curve.</summary>
        public Quaternion Rotation { get; set; }
    }

    public class Spline : MonoBehaviour
    {
        public List<Vector3> nodes = new List<Vector3>();

        /// <summary>t runs from 0 at the first node to the node count less one at the last.</summary>
        public CurveSample GetSample(float t)
        {
            int i = Math.Clamp((int)MathF.Floor(t), 0, nodes.Count - 2);
            Vector3 from = nodes[i], to = nodes[i + 1];
            return new CurveSample
            {
                location = Vector3.Lerp(from, to, t - i),
                Rotation = Quaternion.LookRotation(to - from)
            };
        }
    }
}
