using System;
using Anima2D;
using UnityEngine;

/// <summary>
/// One body part's sprite meshes: each style has its own meshes, which take the style's sprites.
/// </summary>
public class SpriteMeshReferencer : MonoBehaviour
{
	[Serializable]
	public class Style
	{
		public SpriteMesh[] meshes;
	}

	public Style[] styles;
	public SpriteMeshInstance[] meshInstances;

	/// <summary>
	/// Shows the style's meshes on the part, each with the sprite of the same index.
	/// </summary>
	public void SetMeshesAndSpites(Sprite[] sprites, int style)
	{
		for (int i = 0; i < meshInstances.Length; i++)
		{
			meshInstances[i].spriteMesh = styles[style].meshes[i];
			if (i < sprites.Length)
				meshInstances[i].spriteMesh.sprite = sprites[i];
		}
	}
}
