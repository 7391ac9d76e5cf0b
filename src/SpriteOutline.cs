/*
 * Toggles a sprite outline by writing shader properties through a property block. Update reapplies
 * it every frame, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour {

    public Color color = Color.white;

    SpriteRenderer spriteRenderer;

    void OnEnable() {
        spriteRenderer = GetComponent<SpriteRenderer> ();
        UpdateOutline (true);
    }

    void OnDisable() {
        UpdateOutline (false);
    }

	void Update(){
		UpdateOutline (true);
	}

    void UpdateOutline(bool outline) {
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        // Reads the current block first so other per-renderer properties are kept.
        spriteRenderer.GetPropertyBlock(mpb);
		mpb.SetFloat("_Outline", outline ? 1f : 0);
        mpb.SetColor("_OutlineColor", color);
        spriteRenderer.SetPropertyBlock(mpb);
    }
}
