/*
 * A Graphic whose mesh is emptied after the base fill, so it draws nothing but is still a Graphic
 * for UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicCast : Graphic {

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		base.OnPopulateMesh(vh);
		vh.Clear();
	}
}
