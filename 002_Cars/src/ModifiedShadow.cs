/*
 * Base for shadow-style UI effects. ModifyMesh reads the graphic's triangle stream, hands it to
 * the overridable ModifyVertices and adds the result back. ApplyShadow turns a vertex block into
 * an offset, tinted shadow and appends an unchanged copy of that block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifiedShadow : Shadow
{
    protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        int neededCapacity = verts.Count + (end - start);

        if (verts.Capacity < neededCapacity)
            verts.Capacity = neededCapacity;

        for (int i = start; i < end; ++i)
        {
            UIVertex uiVertex = verts[i];
            verts.Add(uiVertex);

            Vector3 v = uiVertex.position;
            v.x += x;
            v.y += y;
            uiVertex.position = v;

            Color32 shadowColor = color;

            if (this.useGraphicAlpha)
                shadowColor.a = (byte)((shadowColor.a * verts[i].color.a) / 255);

            uiVertex.color = shadowColor;
            verts[i] = uiVertex;
        }
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
            return;

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        ModifyVertices(verts);

        vh.AddUIVertexTriangleStream(verts);
    }

    public virtual void ModifyVertices(List<UIVertex> verts)
    {

    }
}
