/*
 * Shows one module's icon, loading the image named in its item record from MOD/items under the
 * data path at start, and hides the hover box on mouse-out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class module_item : MonoBehaviour
{
  public int module_id;
  public int module_life;
  public RawImage icon_img;
  public GameObject mouse_over_box;


  void Start()
  {

    loadIcon(GlobalDatabase.DBITEMS[module_id].DBimage);

  }

  public void loadIcon(string filename)
  {
    // If the file is absent, the RawImage keeps its current texture; LoadImage replaces the 2x2
    // placeholder size with the image's own.
    string fileName = Application.dataPath + "/MOD/items/" + filename;
    Texture2D iconImage = new Texture2D(2, 2, TextureFormat.RGB24, false);

    if (System.IO.File.Exists(fileName))
    {

      byte[] fileData = File.ReadAllBytes(fileName);
      iconImage.LoadImage(fileData);
      icon_img.texture = iconImage;

    }


  }

  public void mouseOverItem()
  {

  }

  public void mouseOutItem()
  {
    mouse_over_box.SetActive(false);

  }
}
