/*
 * Rebuilds a UI shadow's mesh through the overridable ModifyVertices hook, borrowing the vertex
 * list from a static per-type pool and returning it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

internal static class ListPool<T>
{
	// Object pool to avoid allocations.
	private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

	public static List<T> Get()
	{
		return s_ListPool.Get();
	}

	public static void Release(List<T> toRelease)
	{
		s_ListPool.Release(toRelease);
	}
}


public class ModifiedShadow : Shadow
{


	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.IsActive())
			return;

		var verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);

		ModifyVertices(verts);

		// The mesh is cleared only after its stream has been copied into verts, then refilled from
		// the edited list.
		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		ListPool<UIVertex>.Release(verts);
	}

	public virtual void ModifyVertices(List<UIVertex> verts)
	{

	}

}
