/*
 * Draws a UI outline as concentric rings of shadow copies around the graphic's mesh. Ring i sits
 * at effectDistance * i / circleCount and holds firstSample + (i - 1) * sampleIncrement samples,
 * one ApplyShadow call each.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;

    [SerializeField]
    private int m_firstSample = 4;

    [SerializeField]
    private int m_sampleIncrement = 2;

    /// <summary>
    /// Setters clamp to at least 1 ring, 2 first samples and a step of 1, then mark the vertices
    /// dirty so the mesh is rebuilt.
    /// </summary>
    public int circleCount
    {
        set
        {
            m_circleCount = Mathf.Max(value, 1);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
        get
        {
            return m_circleCount;
        }
    }

    public int firstSample
    {
        set
        {
            m_firstSample = Mathf.Max(value, 2);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
        get
        {
            return m_firstSample;
        }
    }

    public int sampleIncrement
    {
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);

            if (graphic != null)
                graphic.SetVerticesDirty();
        }
        get
        {
            return m_sampleIncrement;
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Total samples over all rings. The defaults 4, 2 and 2 give (8 + 2) * 2 / 2 = 10, so N
        // vertices grow to N * 11.
        int capacity = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        verts.Capacity = verts.Count * (capacity + 1);

        int start = verts.Count;

        int circleStart = 0;
        int sampleCount = m_firstSample;

        float xDistance = effectDistance.x / circleCount;
        float yDistance = effectDistance.y / circleCount;
        for (int i = 1; i <= m_circleCount; i++)
        {
            float xCurrentDistance = xDistance * i;
            float yCurrentDistance = yDistance * i;
            float angleStep = 2 * Mathf.PI / sampleCount;
            // Odd rings start half a step round, which staggers them against even rings; ring 1
            // with 4 samples sits at 45, 135, 225 and 315 degrees.
            float angle = (i % 2) * angleStep * 0.5f;
            for (int j = 0; j < sampleCount; j++)
            {
                // Each sample shadows the N-vertex block [circleStart, end) and appends an
                // unchanged copy, which the next sample then works on, so the original mesh ends
                // up last.
                int end = circleStart + start;
                ApplyShadow(verts, effectColor, circleStart, end, xCurrentDistance * Mathf.Cos(angle), yCurrentDistance * Mathf.Sin(angle));
                circleStart = end;

                angle += angleStep;
            }
            sampleCount += m_sampleIncrement;
        }
    }
}
