/*
 * Reads embedded assembly resources into byte arrays or textures, and checks whether an assembly
 * was built with JIT tracking enabled.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

using UnityEngine;

using Debug = UnityEngine.Debug;


public static class AssemblyExtension
{
	public static Texture LoadTextureResource(this Assembly assembly, string name, int width, int height)
	{
		using (Stream stream = assembly.GetManifestResourceStream(name))
		{
			byte[] bytes = ReadAllBytes(stream);
			// LoadImage replaces the width and height given here with the decoded image size.
			Texture2D texture = new Texture2D(width, height);
			texture.LoadImage(bytes);
			texture.Apply();
			return texture;
		}
	}

	public static byte[] ReadAllBytes(Stream input)
	{
		// Reads in 16 KB chunks until Read returns 0, so streams of any length are collected.
		byte[] buffer = new byte[16 * 1024];

		using (MemoryStream ms = new MemoryStream())
		{
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				ms.Write(buffer, 0, read);
			}
			return ms.ToArray();
		}
	}

	public static bool IsAssemblyDebugBuild(this Assembly assembly)
	{
		object[] attributes = assembly.GetCustomAttributes(typeof(DebuggableAttribute), false);
		// Only the first DebuggableAttribute is checked; an assembly without one counts as not a
		// debug build.
		return attributes.Length != 0 && ((DebuggableAttribute)attributes[0]).IsJITTrackingEnabled;
	}
}
