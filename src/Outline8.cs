/*
 * Outlines a UI graphic with eight shadow copies, offset by every combination of -1, 0 and +1
 * times effectDistance except the center.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class Outline8 : ModifiedShadow
    {

       
        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            // Eight copies plus the originals need nine times the vertex count.
            int capacity = verts.Count * 9;
            int vertexCount = verts.Count;
            if (verts.Capacity < capacity)
                verts.Capacity = capacity;

            int start = 0;
            int end = verts.Count;
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0) continue;
                    int next = start + vertexCount;
                    ApplyShadow(verts, effectColor, start, next, effectDistance.x * x, effectDistance.y * y);
                    start = next;
                }
            }

        }
    }
