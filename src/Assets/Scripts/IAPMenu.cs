/*
 * Purchase menu whose buttons start purchase or restore coroutines that report progress through
 * infoMenu, while cancel goes back. Showing it through MenuManager, which navMenu.showIAP does,
 * instead opens the store page for packageId and then steps back one menu at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System;

public class IAPMenu : MonoBehaviour, IInputResponder, IMenu 
{
	public Collider removeAds;
	public Collider unlockAssets;
	public Collider unlockAll;
	public Collider restore;
	public Collider cancel;
	
	public NavigationMenu navMenu;
	public InfoMenu infoMenu;
	
	public string packageId;
	
	// Use this for initialization
	void Start () {
		// Setting normalizedTime to 1 before playing starts the clip at its end.
		animation[animation.clip.name].normalizedTime = 1f;
		animation[animation.clip.name].speed = 1f;
		animation.Play();
		navMenu.showIAP += delegate {
			MenuManager.GetInstance().ShowMenu(this, false);
		};
	}
	
	IEnumerator purchaseProduct(int id) {
		Debug.Log("purchasing product...");
		infoMenu.SetText("Starting purchase ...");
		MenuManager.GetInstance().ShowMenu(infoMenu, false);
		if(InAppPurchase.IsError(id)) {
			infoMenu.SetText(InAppPurchase.GetError(id));
			yield break;
		}
		InAppPurchase.Purchase(id);
		// Polls every 0.2 seconds with no time limit, so the coroutine waits until IsReady turns
		// true.
		do {
			yield return new WaitForSeconds(0.2f);
		}
		while(!InAppPurchase.IsReady(id));
		Debug.Log("finished purchase");
		
		if(!InAppPurchase.IsError(id)) {
			infoMenu.SetText("Done");
		}
		else {
			infoMenu.SetText(InAppPurchase.GetError(id));
			InAppPurchase.Reload();
		}
	}
	
	IEnumerator restorePurchases() {
		Debug.Log("restoring purchases...");
		infoMenu.SetText("Restoring...");
		MenuManager.GetInstance().ShowMenu(infoMenu, false);
		InAppPurchase.Restore();
		do {
			yield return new WaitForSeconds(0.2f);
		}
		while(!InAppPurchase.IsReadyAll());
		// Only the Ads product's error state decides the restore message.
		if(!InAppPurchase.IsError(InAppPurchase.Ads)) {
			infoMenu.SetText("Restored");
		}
		else {
			infoMenu.SetText(InAppPurchase.GetError(InAppPurchase.Ads));
			InAppPurchase.Reload();
		}
	}
	
	public void Show(bool state) {
		if(state) {
			Application.OpenURL(String.Format("market://details?id={0}", packageId));
			StartCoroutine(goBack());
		}
	}
	
	IEnumerator goBack() {
		// Defers GoBack until the end of the current frame, after the Show call has returned.
		yield return new WaitForEndOfFrame();
		MenuManager.GetInstance().GoBack();
	}
	
	public void ProcessInput(InputEvent e) {
		// Events are not filtered by state here, so any phase of a touch on a button reaches these
		// branches.
		if(e.hit == removeAds) {
			e.consumed = true;
			StartCoroutine(purchaseProduct(InAppPurchase.Ads));
		}
		else if(e.hit == unlockAssets) {
			e.consumed = true;
			StartCoroutine(purchaseProduct(InAppPurchase.Assets));
		}
		else if(e.hit == unlockAll) {
			e.consumed = true;
			StartCoroutine(purchaseProduct(InAppPurchase.All));
		}
		else if(e.hit == restore) {
			e.consumed = true;
			StartCoroutine(restorePurchases());
		}
		else if(e.hit == cancel) {
			e.consumed = true;
			MenuManager.GetInstance().GoBack();
		}
	}
}
