/*
 * Builds a material from Unity's built-in colored shader and draws flat-colored quads with
 * immediate-mode GL calls.
 */
using System.Collections.Generic;

using UnityEngine;


public class GLExtension
{
	public static Shader BasicColorShader => Shader.Find("Hidden/Internal-Colored");

	public static Material BasicColorMaterial
	{
		get
		{
			// Each read of this property creates a new material; HideAndDontSave keeps it out of
			// the hierarchy and unaffected by scene unloads, so it persists until destroyed
			// explicitly.
			Material material = new Material(BasicColorShader)
			{
				hideFlags = HideFlags.HideAndDontSave
			};
			// The output is source times (1 - destination); for example, white drawn over gray
			// 0.25 gives 0.75.
			material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusDstColor);
			material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
			material.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
			material.SetInt("_ZWrite", 1);
			material.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.LessEqual);
			return material;
		}
	}

	public static void DrawQuads(Material material, Color color, IList<Vector3> points)
	{
		// PushMatrix and PopMatrix preserve the caller's matrices; every four points form one
		// quad.
		GL.PushMatrix();
		material.SetPass(0);
		GL.Begin(GL.QUADS);
		GL.Color(color);
		foreach (Vector3 v in points)
		{
			GL.Vertex(v);
		}
		GL.End();
		GL.PopMatrix();
	}
}
