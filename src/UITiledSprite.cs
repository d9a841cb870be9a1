/*
 * A sliced sprite that repeats the atlas sprite's inner rect across its widget instead of
 * stretching it. The border is forced to zero so no slicing happens. MakePixelPerfect only rounds
 * the transform, and OnFill emits one quad per tile over the unit square, trimming the last row
 * and column.
 */
using UnityEngine;

// If you repeat your texture and make the size larger than your tile,
// then you get tiled sprites as seen in games.

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite (Tiled)")]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// A zero border means no slice regions, so the inner rect is the whole tile.
	/// </summary>
	public override Vector4 border { get { return Vector4.zero; } }

    /// <summary>
    /// Convert the sprite to be pixel-perfect given the current screen resolution.
    /// </summary>

    public override void MakePixelPerfect ()
    {
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		cachedTransform.localPosition = pos;

		Vector3 scale = cachedTransform.localScale;
		scale.x = Mathf.RoundToInt(scale.x);
		scale.y = Mathf.RoundToInt(scale.y);
		// Scale is only rounded, not reset to the sprite size, because the size sets how many
		// tiles appear.
		scale.z = 1f;
		cachedTransform.localScale = scale;
	}


    /// <summary>
    /// Tiled sprites have their own special modifications.
    /// </summary>

    public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
		Texture tex = material.mainTexture;
		if (tex == null) return;

		Rect rect = mInner;
		if (atlas.coordinates == UIAtlas.Coordinates.TexCoords)
			rect = NGUIMath.ConvertToPixels(rect, tex.width, tex.height, true);

		Vector2 scale = cachedTransform.localScale;
		float pixelSize = atlas.pixelSize;
		// Each tile is a fraction of the widget. For example, a sprite 32 px wide at x scale 128
		// with pixelSize 1 gives 0.25, which is four tiles across.
		float w = Mathf.Abs(rect.width / scale.x) * pixelSize;
		float h = Mathf.Abs(rect.height / scale.y) * pixelSize;

		// Caps the count at 100 by 100 tiles so a tiny sprite or a huge scale cannot explode the
		// vertex count.
		if (w < 0.01f || h < 0.01f)
		{
			w = 0.01f;
			h = 0.01f;
		}

		// UV coordinates
		Vector2 uvTL = new Vector2(rect.xMin / tex.width, rect.yMin / tex.height);
		Vector2 uvBR = new Vector2(rect.xMax / tex.width, rect.yMax / tex.height);
		Vector2 uv = uvBR;
		
		// Color->PMA thing
		Color col = color;
		// Multiplies in the panel's alpha, so mPanel must already be assigned.
		col.a *= mPanel.alpha;
		Color32 c = atlas.premultipliedAlpha ? NGUITools.ApplyPMA(col) : col;

		for (float y = 0; y < 1f; y += h)
			{
				float val_end = y + h;

				if (val_end > 1f)
				{
					// Cuts the last partial row's texture height. With h 0.4 and y 0.8, the row
					// keeps 0.2 / 0.4 = half of the tile's V range; earlier rows keep uvBR.y.
					uv.y = uvTL.y + (uvBR.y - uvTL.y) * (1f - y) / (val_end - y);
					val_end = 1f;
				}

				// Restores the full U range per row because the previous row's last column
				// shortened it.
				uv.x = uvBR.x;

			for (float x = 0; x < 1f; x += w)
			{
				float ow = x + w;

				if (ow > 1f)
				{
					uv.x = uvTL.x + (uvBR.x - uvTL.x) * (1f - x) / (ow - x);
					ow = 1f;
				}

				                    // 1 2
                    // 3 4

                    verts.Add(new Vector3(ow, -y, 0f));
                    verts.Add(new Vector3(ow, -val_end, 0f));
                    verts.Add(new Vector3(x, -val_end, 0f));
                    verts.Add(new Vector3(x, -y, 0f));

                    // V values are flipped to 1 minus the computed coordinate, paired with the
                    // vertices' negative y.
                    uvs.Add(new Vector2(uv.x, 1f - uvTL.y));
                    uvs.Add(new Vector2(uv.x, 1f - uv.y));
                    uvs.Add(new Vector2(uvTL.x, 1f - uv.y));
                    uvs.Add(new Vector2(uvTL.x, 1f - uvTL.y));

                    // One colour per vertex keeps the colour list the same length as the vertex
                    // and UV lists.
                    cols.Add(c);
                    cols.Add(c);
                    cols.Add(c);
                    cols.Add(c);
			}
		}
	}
}
