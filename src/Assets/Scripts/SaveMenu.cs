/*
 * A share menu that captures the framed picture and sends it to the camera roll, Facebook, Twitter
 * or email, or opens the rate prompt or a contact email. Each share branch closes the menu, logs
 * an analytics event and switches the frame to its capture aspect. It then runs the capture and
 * the aspect restore inside WrapActionInIndicator and counts the share toward the rate prompt.
 * Facebook and Twitter results come back through callbacks that hide the saving indicator and show
 * any error text in the info menu. A handled tap raises done.
 */
using UnityEngine;
using System.Collections;

public class SaveMenu : MonoBehaviour, IInputResponder, IMenu
{
	public CameraImagePicker cameraImagePicker;
	
	public FrameChanger frameChanger;
	
	public Collider galery, facebook, twitter, email, rate, direct;
	
	public Collider cancel;
	
	public string contactEmail = "admin@sample-studio.example";
	
	
	public RateMenu rateMenu;
	
	public Renderer savingIndicator;
	
	public InfoMenu info;
	
	private string AppStoreLink = "https://itunes.apple.com/us/artist/sample-studio/id";
	private string AmazonStoreLink = "amzn://apps/android?p=";
	private string GoogleStoreLink = "http://play.google.com/store/apps/details?id=";
	
	private string fb_twitter_Message;
	private string email_Message;
	
	public event System.Action done;
	
	// Use this for initialization
	void Start () {
		animation[animation.clip.name].normalizedTime = 1.0f;
		animation[animation.clip.name].speed = 1.0f;
		animation.Play();
		
		savingIndicator.enabled = false;
		savingIndicator.collider.enabled = false;
		
		// The links are built from the ids on rateMenu, so rateMenu must be assigned before Start
		// runs.
		AppStoreLink += rateMenu.itunesAppId;
		AmazonStoreLink += rateMenu.androidAppId + "&showAll=1";
		GoogleStoreLink += rateMenu.androidAppId;
		// The shared post text for Facebook and Twitter carries the Google Play link; the email
		// text wraps the same link in an HTML anchor.
		fb_twitter_Message = string.Format("My latest creation by Sample Studio {0}", GoogleStoreLink);
		email_Message = string.Format("<a href=\"" + GoogleStoreLink + "\">Created by Sample Studio</a>");
	}
	
	public void Show(bool state)
	{
		if (state) {
			animation[animation.clip.name].normalizedTime = 1.0f;
			animation[animation.clip.name].speed = -1.0f;
			animation.Play();
		} else {
			animation[animation.clip.name].normalizedTime = 0.0f;
			animation[animation.clip.name].speed = 1.0f;
			animation.Play();
			savingIndicator.enabled = false;
		}
	}
	
	private IEnumerator WrapActionInIndicator(System.Action action)
	{
		savingIndicator.enabled = true;
		savingIndicator.collider.enabled = true;
		// The two end-of-frame waits let the indicator render before the capture work in action
		// runs.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		action();
		System.GC.Collect();
	}
	
	void FacebookCallback(string msg, object obj)
	{
		savingIndicator.enabled = false;
		savingIndicator.collider.enabled = false;
		
		// An empty or null message means success, so only errors open the info menu.
		if (msg != null && msg != string.Empty) { 
			info.SetText(msg);
			MenuManager.GetInstance().ShowMenu(info, false);
		}
	}
	
	void TwitterCallback(string msg)
	{
		savingIndicator.enabled = false;
		savingIndicator.collider.enabled = false;
		
		if (msg != null && msg != string.Empty) { 
			info.SetText(msg);
			MenuManager.GetInstance().ShowMenu(info, false);
		}
	}

	public void ProcessInput(InputEvent e)
	{
		bool selected = false;
		if (e.hit == galery) { 
			selected = true;
			MenuManager.GetInstance().GoBack();
			FlurryIntegration.ReportEvent("camera save");
			frameChanger.ResetFrameAspect();
			// The capture runs at least two frames later, after GoBack and the aspect change above
			// have already been called.
			StartCoroutine(WrapActionInIndicator(delegate() { 
			// Camera roll and email use 1536x2048; the social branches capture 768x1024 to a file
			// whose name is then passed on.
			cameraImagePicker.SaveScreenshotToCameraRoll(1536, 2048,
				frameChanger.frame.bounds.min, frameChanger.frame.bounds.max);
			frameChanger.ReturnToDefaultFrameApsect();
			}));
			RateMenu.ReportGamePlayed();
			
			savingIndicator.enabled = false;
			savingIndicator.collider.enabled = false;
		} else if (e.hit == facebook) {
			selected = true;
			MenuManager.GetInstance().GoBack();
			FlurryIntegration.ReportEvent("facebook save");
			frameChanger.ResetFrameAspect();
			StartCoroutine(WrapActionInIndicator(delegate() {
			cameraImagePicker.SaveScreenshotToFile(768, 1024,
				frameChanger.frame.bounds.min, frameChanger.frame.bounds.max);
			// The indicator stays up until FacebookCallback hides it.
			SocialNetworks.SaveImageToFacebook(fb_twitter_Message, cameraImagePicker.GetFilename(), FacebookCallback);
			frameChanger.ReturnToDefaultFrameApsect();
			}));
			RateMenu.ReportGamePlayed();
		} else if (e.hit == twitter) {
			selected = true;
			MenuManager.GetInstance().GoBack();
			
			FlurryIntegration.ReportEvent("twitter save");
			frameChanger.ResetFrameAspect();
			StartCoroutine(WrapActionInIndicator(delegate() {
			cameraImagePicker.SaveScreenshotToFile(768, 1024,
				frameChanger.frame.bounds.min, frameChanger.frame.bounds.max);
			// TwitterCallback receives null on success and hides the indicator either way.
			SocialNetworks.SaveImageToTwitter(fb_twitter_Message, cameraImagePicker.GetFilename(), TwitterCallback);
			frameChanger.ReturnToDefaultFrameApsect();
			}));
			RateMenu.ReportGamePlayed();
		} else if (e.hit == email) {
			selected = true;
			MenuManager.GetInstance().GoBack();
			FlurryIntegration.ReportEvent("email save");
			frameChanger.ResetFrameAspect();
			StartCoroutine(WrapActionInIndicator(delegate() {
			cameraImagePicker.SendScreenshotEmail(1536, 2048,
				frameChanger.frame.bounds.min, frameChanger.frame.bounds.max,
				"My Latest Creation", email_Message);
			// Email has no result callback, so the indicator is hidden here once the email call
			// returns.
			savingIndicator.enabled = false;
			savingIndicator.collider.enabled = false;
			frameChanger.ReturnToDefaultFrameApsect();
			}));
			RateMenu.ReportGamePlayed();
		} else if (e.hit == rate) {
			selected = true;
			MenuManager.GetInstance().GoBack();
			MenuManager.GetInstance().ShowMenu(rateMenu, false);
		} else if (e.hit == direct) {
			selected = true;
			FlurryIntegration.ReportEvent("direct contact");
			// Runs without the indicator or a capture, and only opens a message to contactEmail.
			cameraImagePicker.sendDirectEmail(contactEmail, email_Message);
			MenuManager.GetInstance().GoBack();
		} else if (e.hit == cancel) {
			selected = true;
			MenuManager.GetInstance().GoBack();
		}
				
		// A tap on none of these colliders leaves the event unconsumed and does not raise done.
		e.consumed = selected;
		if (selected)
		{
			if (done != null) {
				done();
			}
		}
	}
}
