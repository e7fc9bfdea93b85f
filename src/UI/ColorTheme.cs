/*
 * A singleton that holds one gradient per AvatarColorTheme value. AvatarGradient returns the
 * gradient at the selected theme's integer index.
 */
using CYTATOR.Syverio.Common;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public class ColorTheme : MonoBehaviourSingleton<ColorTheme>
	{
		[SerializeField, EnumArray(typeof(AvatarColorTheme))] private Gradient[] m_AvatarColorGradients = new Gradient[Enum.GetNames(typeof(AvatarColorTheme)).Length];
		[SerializeField] private AvatarColorTheme m_AvatarColorTheme = AvatarColorTheme.GreenToRed;
		public Gradient AvatarGradient => m_AvatarColorGradients[(int)m_AvatarColorTheme];
	}
}
