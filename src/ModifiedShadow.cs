using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 修改后的阴影  
/// ModifiedShadow
/// </summary>
public class ModifiedShadow : Shadow
{
    /// <summary> 修改mesh
    /// 
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        ModifyVertices(verts);

        // Clearing first keeps the old vertices from being drawn alongside the rebuilt list.
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        // The list is released only after AddUIVertexTriangleStream has read it.
        ListPool<UIVertex>.Release(verts);
    }

    /// <summary> 修改数据
    /// 
    /// </summary>
    /// <param name="verts"></param>
    public virtual void ModifyVertices(List<UIVertex> verts)
    {
    }
}
