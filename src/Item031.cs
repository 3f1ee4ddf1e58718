/*
 * Each frame, this element is sized and faded by its distance to lens, reaching zero scale and
 * alpha at 60 units or more. A partly transparent lens also scales the alpha, and a fully
 * transparent one hides the element while leaving its scale unchanged.
 */
using UnityEngine;

public class Item031 : Element
{
	public Element lens;

	private void Start()
	{
	}

	private void Update()
	{
		float alpha = 0f;
		float scale = 0f;
		if (lens.image.color.a > 0f)
		{
			float distance = Vector2.Distance(lens.rect.anchoredPosition, pos);
			if (distance < 60f)
			{
				scale = (alpha = 1f - Interpolation.sine.Apply(distance / 60f));
				if (lens.image.color.a < 1f)
				{
					alpha *= lens.image.color.a;
				}
			}
			transform.localScale = new Vector3(scale, scale, 1f);
		}
		image.SetAlpha(alpha);
	}
}
