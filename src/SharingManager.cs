/*
 * Creates the share composers once in Start. Each ShareVia method fills in text built from the
 * current score and game mode, opens the native share view through NPBinding and logs an analytics
 * event. All of these routes report back to FinishedSharing, which raises the stored share count
 * in PlayerPrefsManager and unlocks pro when the count reaches exactly five. The object survives
 * scene loads, so the composers and the cached AnalyticsHelper stay the same across scenes.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;
using VoxelBusters.DebugPRO;

public class SharingManager : MonoBehaviour {

    MessageShareComposer    m_messageShareComposer;
    MailShareComposer       m_mailShareComposer;
    FBShareComposer         m_fbShareComposer;
    WhatsAppShareComposer   m_waShareComposer;
    TwitterShareComposer    m_twitterShareComposer;

	AnalyticsHelper analyticsHelper;

	// Use this for initialization
	void Start () {

		m_messageShareComposer  = new MessageShareComposer();
		m_mailShareComposer     = new MailShareComposer();
		m_fbShareComposer       = new FBShareComposer();
		m_waShareComposer       = new WhatsAppShareComposer();
		m_twitterShareComposer  = new TwitterShareComposer();
		analyticsHelper = FindObjectOfType<AnalyticsHelper> ();

		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Screenshot
	public void Screenshot(){

		// Attaches a screenshot to four composers but not to the message composer.
		m_mailShareComposer.AttachScreenShot();
		m_fbShareComposer.AttachScreenShot();
		m_waShareComposer.AttachScreenShot();
		m_twitterShareComposer.AttachScreenShot();
	}

	//Messaging
	public void ShareViaMessagingService(){

		m_messageShareComposer.Body = GetShareMessage ()+GetShareURL ();
		// The analytics event is logged as soon as the view opens, before the user finishes or
		// cancels.
		NPBinding.Sharing.ShowView(m_messageShareComposer, FinishedSharing);
		analyticsHelper.SharedViaMessaging ();

	}

	//Mail
	public void ShareViaMail(){

		// If the service is unavailable, nothing opens and no analytics event is sent; the
		// Facebook, WhatsApp and Twitter routes behave the same way.
		if(NPBinding.Sharing.IsMailServiceAvailable())
		{
			m_mailShareComposer.Subject  = "Just scored a crazy score on Codots!";
			m_mailShareComposer.Body     = GetShareMessage() +GetShareURL();
			m_mailShareComposer.IsHTMLBody   = false;
			NPBinding.Sharing.ShowView(m_mailShareComposer, FinishedSharing);
			analyticsHelper.SharedViaMail ();
		}
	}

	//Facebook
	public void ShareViaFacebook(){

		if(NPBinding.Sharing.IsFBShareServiceAvailable())
		{	
			// No text is set on the Facebook composer here; it only carries what Screenshot
			// attached.
			NPBinding.Sharing.ShowView(m_fbShareComposer, FinishedSharing);
			analyticsHelper.SharedViaFacebook ();
		}
	}

	//WhatsApp
	public void ShareViaWhatsapp(){

		if(NPBinding.Sharing.IsWhatsAppServiceAvailable())
		{
			m_waShareComposer.Text     	= GetShareMessage()+GetShareURL();
			NPBinding.Sharing.ShowView(m_waShareComposer, FinishedSharing);
			analyticsHelper.SharedViaWhatsApp ();
		}
	}

	//Twitter
	public void ShareViaTwitter(){

		if(NPBinding.Sharing.IsTwitterShareServiceAvailable())
		{	
			m_twitterShareComposer.Text = GetShareMessage()+GetShareURL();
			// Twitter attaches its own screenshot at share time, whether or not Screenshot was
			// called.
			m_twitterShareComposer.AttachScreenShot();
			NPBinding.Sharing.ShowView(m_twitterShareComposer, FinishedSharing);
			analyticsHelper.SharedViaTwitter ();
		}

	}

	//Response
	private void FinishedSharing(eShareResult _result)
	{
		Debug.Log("FINISHED sharing!");
        Debug.Log("Share Result = " + _result);

		// Runs for every result; _result is only logged, so a cancelled share still counts toward
		// the total.
		analyticsHelper.SharedGeneral ();
		PlayerPrefsManager.getInstance ().NumberOfShares ++;

		// Equality means pro unlocks once, when the count becomes 5; the 6th and later shares do
		// not unlock it again.
		if (PlayerPrefsManager.getInstance ().NumberOfShares == 5) {

			PlayerPrefsManager.getInstance ().UnlockPro (false);
			analyticsHelper.UnlockProBySharing ();
		}


	}

	string GetShareMessage(){

		string gameMode = GameModeManager.GetGameMode();
		// The mode is the raw mode string, for example 90Degrees, and the score comes from
		// GameState.
		return "Just reached a score of "+GameState.getInstance().getScore()+" in #Codots at " +gameMode+"! Can you beat that? Download the game and give it go ;) ";
	}

	string GetShareURL()
	{
		return "https://play.google.com/store/apps/details?id=com.branetra.codots_rhythm_game";	
	}

}
