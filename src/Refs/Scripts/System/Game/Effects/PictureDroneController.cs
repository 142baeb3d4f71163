/*
 * Extends the drone with a picture frame sprite under the drone body and a profile picture sprite
 * inside that frame. OnStart creates both child objects the first time and reuses them afterwards.
 * ReturnMemory destroys the profile picture object before the drone goes back to its pool.
 */
using UnityEngine;

public class PictureDroneController : DroneController {
	private Transform profilePictureTM = null;
	private Transform pictureFrameTM = null;
	
	/// <summary>
	/// Set by DroneManager.RequestGiftDrones before OnStart, which copies it into the renderer.
	/// </summary>
	public Sprite profilePicture = null;
	public Sprite pictureFrame = null;
	
	#region Member Functions
	
	public override void OnStart()	{
		base.OnStart();
		
		SpriteRenderer spriteRenderer = null;
		
		if (null == pictureFrameTM) {
			GameObject gameObject = new GameObject();
			pictureFrameTM = gameObject.GetComponent<Transform>();
			pictureFrameTM.name = "PictureFrame";
			spriteRenderer = pictureFrameTM.gameObject.AddComponent<SpriteRenderer>();
			pictureFrameTM.SetParent(bodyTransfrom);
		}
		else {
			spriteRenderer = pictureFrameTM.gameObject.GetComponent<SpriteRenderer>();
		}
		
		pictureFrameTM.localScale = Vector2.one;
		// Places the frame just above the drone body, in the body's local space.
		pictureFrameTM.localPosition = new Vector2(0.015f, 1.25f);
		
		if (spriteRenderer != null) {
			spriteRenderer.sprite = pictureFrame;
			spriteRenderer.sortingLayerName = "Drone";
			spriteRenderer.sortingOrder = 100;
		}
		
		SpriteRenderer profileSpriteRenderer = null;
		
		if (null == profilePictureTM) {
			GameObject gameObject = new GameObject();
			profilePictureTM = gameObject.GetComponent<Transform>();
			profilePictureTM.name = "ProfilePicture";
			profileSpriteRenderer = profilePictureTM.gameObject.AddComponent<SpriteRenderer>();
			// Parented to the frame, so it follows the frame's offset and scale.
			profilePictureTM.SetParent(pictureFrameTM);
		}
		else {
			profileSpriteRenderer = profilePictureTM.gameObject.GetComponent<SpriteRenderer>();
		}
		
		profilePictureTM.localScale = Vector2.one;
		profilePictureTM.localPosition = new Vector2(0.0f, 0.075f);

		if (null != profileSpriteRenderer) {
			profileSpriteRenderer.sprite = profilePicture;
			profileSpriteRenderer.sortingLayerName = "Drone";
			// Order 105 is above the frame's 100, so the picture draws over the frame.
			profileSpriteRenderer.sortingOrder = 105;
		}
	}
	
	public override void ReturnMemory() {
		// Unity's == treats a destroyed object as null, so the next OnStart creates a fresh
		// profile picture object.
		Destroy(profilePictureTM.gameObject);
		base.ReturnMemory();
	}
	
	#endregion Member Functions
}
