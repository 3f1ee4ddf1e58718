using UnityEngine;

/// <summary>
/// Hidden mark that shows only near the lens: it is fully visible at the lens centre and gone 60
/// units away.
/// </summary>
public class Item031 : Element
{
	public Element lens;

	private void Start()
	{
	}

	private void Update()
	{
		float a = 0f;
		float d = 0f;
		if (lens.image.color.a > 0f)
		{
			float num = Vector2.Distance(lens.rect.anchoredPosition, pos);
			if (num < 60f)
			{
				d = (a = 1f - Interpolation.sine.Apply(num / 60f));
				if (lens.image.color.a < 1f)
				{
					// Dims further while the lens is itself fading.
					a *= lens.image.color.a;
				}
			}
			// Scale is updated only while the lens is visible.
			transform.localScale = new Vector3(d, d, 1f);
		}
		image.SetAlpha(a);
	}
}
