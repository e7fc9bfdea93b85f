/*
 * Captures rendered pixels into Texture2D objects and saves them as PNG files. The camera
 * overloads render into the camera's target texture and read from it. The RectTransform overload
 * reads from whatever render target is active at the time of the call. CaptureTexture2D builds a
 * file name from a timestamp and the object's name, then writes the encoded image into the given
 * directory.
 */
using System;
using System.IO;

using CYTATOR.Syverio.Common;

using UnityEngine;


// ReSharper disable once HollowTypeName
public static class CameraExtension
{
	private const string IMG_EXTENSION = "png";

	public static Texture2D GetTexture2D(this Camera camera, Rect source)
	{
		camera.Render();
		// The previously active render target is saved here and restored after reading, so the
		// caller's rendering state is left as it was.
		RenderTexture activeRenderTexture = RenderTexture.active;
		RenderTexture.active = camera.targetTexture;
		Texture2D texture = new Texture2D((int)source.width, (int)source.height, TextureFormat.ARGB32, false);
		texture.ReadPixels(source, 0, 0, false);
		texture.Apply();
		RenderTexture.active = activeRenderTexture;
		return texture;
	}

	public static Texture2D GetTexture2D(RectTransform source)
	{
		Vector3[] worldCorners = new Vector3[4];
		source.GetWorldCorners(worldCorners);
		// Corner 0 of GetWorldCorners is the bottom-left one, so the read rectangle starts there
		// and spans the scaled size.
		Rect size = new Rect(worldCorners[0].x, worldCorners[0].y, source.ScaledWidth(), source.ScaledHeight());
		Texture2D texture = new Texture2D((int)size.width, (int)size.height, TextureFormat.ARGB32, false);
		texture.ReadPixels(size, 0, 0, false);
		texture.Apply();
		return texture;
	}

	public static Texture2D GetTexture2D(this Camera camera)
	{
		// Requires targetTexture to be set; reads the whole target texture.
		return camera.GetTexture2D(new Rect(0.0f, 0.0f, camera.targetTexture.width, camera.targetTexture.height));
	}

	public static void CaptureTexture2D(RectTransform source, string directory)
	{
		string screenshotFilename = FileUtil.GetUntakenFileName(directory, DateTime.Now.ToFormatedFileName() + " " + source.name + ".png");
		byte[] bytes = GetTexture2D(source).EncodeToPNG();
		// Nothing is written when PNG encoding returns null.
		if (bytes != null)
		{
			File.WriteAllBytes(Path.Combine(directory, screenshotFilename), bytes);
		}
	}
}
