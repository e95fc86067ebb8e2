/*
 * Shorthand extension methods that fetch an Animator, TextMesh or SpriteRenderer from a GameObject
 * or a Transform. Each is a single GetComponent call, so it returns null when that component is
 * absent.
 */
using UnityEngine;

internal static class Extensions {
	public static Animator Animator(this GameObject gameObject){
		return gameObject.GetComponent<Animator>();
	}	
	public static TextMesh TextMesh(this GameObject gameObject){
		return gameObject.GetComponent<TextMesh>();
	}
	public static SpriteRenderer SpriteRenderer(this GameObject gameObject){
		return gameObject.GetComponent<SpriteRenderer>();
	}

	
	/// <summary>
	/// The Transform overloads search the GameObject that the transform belongs to, so they give
	/// the same result as the GameObject versions.
	/// </summary>
	public static Animator Animator(this Transform transform){
		return transform.GetComponent<Animator>();
	}	
	public static TextMesh TextMesh(this Transform transform){
		return transform.GetComponent<TextMesh>();
	}
	public static SpriteRenderer SpriteRenderer(this Transform transform){
		return transform.GetComponent<SpriteRenderer>();
	}
}
