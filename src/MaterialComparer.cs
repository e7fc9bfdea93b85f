/*
 * Treats two materials as equal when they share a shader name, the same _Color value if both have
 * one, and the same main texture. Distinct material instances with matching settings therefore
 * compare equal.
 */
using System.Collections.Generic;

using UnityEngine;


public class MaterialComparer : IEqualityComparer<Material>
{
	public bool Equals(Material first, Material second)
	{
		// The same reference, including two nulls, returns true at once.
		if (ReferenceEquals(first, second))
		{
			return true;
		}
		if (first.shader.name != second.shader.name)
		{
			return false;
		}
		bool hasColorInFirst = first.HasProperty("_Color");
		bool hasColorInSecond = second.HasProperty("_Color");
		if (hasColorInFirst != hasColorInSecond)
		{
			return false;
		}
		if (hasColorInFirst && first.color != second.color)
		{
			return false;
		}
		bool hasTextureInFirst = first.mainTexture != null;
		bool hasTextureInSecond = second.mainTexture != null;
		if (hasTextureInFirst != hasTextureInSecond)
		{
			return false;
		}
		// Textures are compared as object references, not by pixel content.
		if (hasTextureInFirst && first.mainTexture != second.mainTexture)
		{
			return false;
		}
		return true;
	}

	public int GetHashCode(Material material)
	{
		bool hasColor = material.HasProperty("_Color");
		// Hashes only the values that Equals compares, combined with the multiplier 397, so
		// materials that compare equal produce equal hashes.
		return (material.shader.name.GetHashCode() * 397 ^ (material.mainTexture == null ? 0 : material.mainTexture.GetHashCode())) * 397 ^ (hasColor ? material.color.GetHashCode() : 0);
	}
}
