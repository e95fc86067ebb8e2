using UnityEngine;

/// <summary>
/// Shorthand component lookups on a GameObject or Transform. Each returns whatever GetComponent
/// returns, so a missing component yields null and the caller must check.
/// </summary>
internal static class Extensions {
	public static Animator Animator(this GameObject getAnimaatora){
		return getAnimaatora.GetComponent<Animator>();
	}	
	public static TextMesh TextMesh(this GameObject getAnimaatora){
		return getAnimaatora.GetComponent<TextMesh>();
	}
	public static SpriteRenderer SpriteRenderer(this GameObject getAnimaatora){
		return getAnimaatora.GetComponent<SpriteRenderer>();
	}

	
	public static Animator Animator(this Transform getAnimaatora){
		return getAnimaatora.GetComponent<Animator>();
	}	
	public static TextMesh TextMesh(this Transform getAnimaatora){
		return getAnimaatora.GetComponent<TextMesh>();
	}
	public static SpriteRenderer SpriteRenderer(this Transform getAnimaatora){
		return getAnimaatora.GetComponent<SpriteRenderer>();
	}
}
