/*
 * Draws an outline as rings of shadow copies around a UI graphic. ModifiedShadow passes the
 * graphic's vertex stream to ModifyVertices, which appends one offset copy of the original
 * vertices per sample point, ring by ring, with each ring taking more samples than the last. The
 * property setters clamp their values and mark the vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

    public class CircleOutline : ModifiedShadow
    {
        [SerializeField]
        private int
            m_circleCount = 2;

        [SerializeField]
        private int
            m_firstSample = 4;

        [SerializeField]
        private int
            m_sampleIncrement = 2;

        public int circleCount
        {
            get { return m_circleCount; }
            set
            {
                m_circleCount = Mathf.Max(value, 1);
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public int firstSample
        {
            get { return m_firstSample; }
            set
            {
                m_firstSample = Mathf.Max(value, 2);
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public int sampleIncrement
        {
            get { return m_sampleIncrement; }
            set
            {
                m_sampleIncrement = Mathf.Max(value, 1);
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            // Total samples across all rings form an arithmetic series. With 2 rings, 4 first
            // samples and an increment of 2, (8 + 2) * 2 / 2 gives 10 copies, so the list needs
            // verts.Count * 11 including the originals.
            int capacity = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
            int newVertexCount = verts.Count * (capacity + 1);
            if (verts.Capacity < newVertexCount)
                verts.Capacity = newVertexCount;

            int start = 0;
            int end = verts.Count;
            int currentSample = m_firstSample;
            // Rings are spaced evenly out to effectDistance. With a distance of (2, 2) and 2
            // rings, the radii are 1 and 2, and unequal x and y give an ellipse.
            float xDistanceIncrement = effectDistance.x / circleCount;
            float yDistanceIncrement = effectDistance.y / circleCount;
            for (int i = 1; i <= m_circleCount; ++i)
            {
                float xDistance = xDistanceIncrement * i;
                float yDistance = yDistanceIncrement * i;

                float angleIncrement = 2 * Mathf.PI / currentSample;
                // Odd rings start half a step rotated and even rings start at angle 0, so the
                // samples of neighbouring rings interleave.
                float angle = i % 2 * angleIncrement * 0.5f;
                for (int j = 0; j < currentSample; ++j)
                {
                    float x = xDistance * Mathf.Cos(angle);
                    float y = yDistance * Mathf.Sin(angle);
                    // Each sample works on a block of end vertices starting at start, and start
                    // then moves past that block. Every sample therefore produces its own block.
                    int next = start + end;
                    ApplyShadow(verts, effectColor, start, next, x, y);

                    start = next;
                    angle += angleIncrement;
                }

                currentSample += m_sampleIncrement;
            }
        }
    }
