/*
 * Shows a profile's picture: UpdateInfo keeps the profile and starts a coroutine that downloads
 * its picture URL, loads it into a texture and makes a sprite from its lower-left 128x128 area.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestFriendCell : MonoBehaviour
{
  public Image profilePicture;
  private TZFacebookProfile info;

  public void UpdateInfo(TZFacebookProfile friendInfo)
  {
    info = friendInfo;

    StartCoroutine(DownloadPicture(info.Picture.Url));
  }

  IEnumerator DownloadPicture(string url)
  {
    var imageWWW = new WWW (url);
    yield return imageWWW;

    var textureImage = new Texture2D(1, 1, TextureFormat.RGBA32, false);

    imageWWW.LoadImageIntoTexture(textureImage);
    var sprite = Sprite.Create( textureImage, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f) );

    profilePicture.sprite = sprite;
  }

}
