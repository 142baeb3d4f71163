/*
 * Turns one received gift into drones. It takes the first received record, removes it and
 * refreshes the button, then requests the sender's profile picture. It waits for that picture
 * through m_bSync, then spawns gift drones carrying a random reward. The button creates a new
 * instance for each click, so the texture and sync flag belong to a single gift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;

public class UISocialGiftCreator
{
	private TZFacebookProfile m_profile;
	private Texture2D texture;
	private bool m_bSync = true;

	public IEnumerator GenerateGiftDrone( UISocialButton button )
	{
		SocialReceiveSaveDataRecord senderInfo = BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.GetFirstRecord();
		BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.RemoveRecord( senderInfo.requestId );
		button.UpdateButtonState();

		BlSingleton<TZFacebookManager>.Instance.GetUserProfilePicture( senderInfo.userId, OnUserInfoCallback );
		// The loop below waits until OnUserInfoCallback stores the picture and sets this back to
		// true.
		m_bSync = false;

		while( !m_bSync )
		{
			yield return null;
		}

		// Without a picture no drone is spawned, even though the record has already been removed.
		if( texture != null )
		{
			// Uses a 64x64 region starting at the texture's bottom-left corner, with a centred
			// pivot.
			Sprite sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, 64, 64 ), new Vector2( 0.5f, 0.5f ) );

			DroneController.Present giftDroneType = DroneController.Present.Enzyme;
			GiftboxDataTableRecord.GiftType giftTableType = GiftboxDataTableRecord.GiftType.Enzyme;
			double totalAmount = BlSingleton<ApplicationStatusController>.Instance.socialController.GetGiftReward( out giftDroneType, out giftTableType );
			double amount = 0.0d;
			int exponent = 0;
			// Splits the total into a mantissa and an exponent, which are passed to the drones
			// separately.
			CurrencyHelper.GetTotalCurrencyToExponential( totalAmount, out amount, out exponent );
			TZAnalyticsManager.LogFacebookTypeOfReceiveGift( (int)giftTableType );

			if( giftTableType == GiftboxDataTableRecord.GiftType.Crystal )
			{
				TZAnalyticsManager.LogAcquiredPlayCrystal( (int)amount, "giftInFacebook" );
			}

			BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestGiftDrones( giftDroneType, (float)amount, exponent, sprite );
		}

		// Persists the removed record whether or not a drone was spawned.
		BlSingleton<SocialSaveDataManager>.Instance.FileSave();
		yield return null;
	}

	private void OnUserInfoCallback( IGraphResult result )
	{
		texture = result.Texture;
		m_bSync = true;
	}
}
