using System.IO;
using UnityEngine;

/// <summary>
/// A billboard prop in space. The loader sets PROP_ad, the image filename from the sector file,
/// and Start shows that image on the billboard's screen.
/// </summary>
public class BILLBOARD_prop : MonoBehaviour {

	public string PROP_ad;
	public SpriteRenderer PROP_ad_renderer;
	public Sprite PROP_ad_sprite;

	/// <summary>
	/// Ad images sit with the station images. A missing file leaves the screen's own sprite.
	/// </summary>
	void Start () {
		string path = Application.dataPath + "/MOD/stations/images/" + PROP_ad;
		if (File.Exists(path)) {
			Texture2D ad_texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
			ad_texture.LoadImage(File.ReadAllBytes(path));
			PROP_ad_sprite = Sprite.Create(ad_texture, new Rect(0, 0, ad_texture.width, ad_texture.height), new Vector2(0.5f, 0.5f), 100.0f);
			PROP_ad_renderer.sprite = PROP_ad_sprite;
		}
	}
}
