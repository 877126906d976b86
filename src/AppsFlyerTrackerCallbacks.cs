/*
 * A Unity component that relays install-attribution, app-open attribution and receipt- or
 * billing-validation results, each arriving as one string at a public method that re-raises it on
 * a matching C# event. GetInstance builds a GameObject holding the component on first use, and
 * Awake and OnDestroy keep the static reference on the live instance. Listeners subscribe to the
 * events on the object that GetInstance returns.
 */
using System;
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour {

    private static AppsFlyerTrackerCallbacks inst = null;

	//sent from Android devices on install completion (for non deferred deeplink)
	public event Action<string> DidReceiveConversionDataEvent;
	
	
	//sent from Android devices on install (for non deferred deeplink) or when AF attempts to send data and fails (timeout or any other error)
	public event Action<string> DidReceiveConversionDataWithErrorEvent;
	
	//called from iOS/tvOS on Validate & Send completion success
	public event Action<string> DidFinishValidateReceiptEvent;
	
	// called from iOS/tvOS  on Validate & Send completion error 
	public event Action<string> DidFinishValidateReceiptWithErrorEvent;
		
	public event Action<string> OnAppOpenAttributionEvent;
	
	public event Action<string> OnAppOpenAttributionFailureEvent;

	// called from Android when purchase Validation succeeds (if using AF validation)
	public event Action<string> OnInAppBillingSuccessEvent;
	
	// called from Android when purchase Validation fails (if using AF validation)
	public event Action<string> OnInAppBillingFailureEvent;
    
	public static AppsFlyerTrackerCallbacks GetInstance() {
		if (inst == null) {
			GameObject appsFlyerTrackerCallbacks = new GameObject ("AppsFlyerTrackerCallbacks");
			// AddComponent runs Awake, which already stores the new component in inst, so this
			// assignment stores the same object again.
			inst = appsFlyerTrackerCallbacks.AddComponent<AppsFlyerTrackerCallbacks>();
		}
		return inst;
	}

    /**
     * This asserts singleton pattern. 
     */
    void Awake() {
		// A component created later replaces the stored one, so listeners attached to the earlier
		// object are no longer reachable through GetInstance.
		inst = this;
	}

	void OnDestroy() {
		// Only the current instance clears the reference; once it is destroyed, for example with
		// its scene, the next GetInstance builds a fresh object with no subscribers.
		if (inst == this) {
			inst = null;
		}
	}

	
	/// <summary>
	/// Each relay checks for subscribers first, because raising an event with none attached throws
	/// NullReferenceException; with none, the result is dropped.
	/// </summary>
	public void didReceiveConversionData(string conversionData) {
		if(DidReceiveConversionDataEvent != null){
			DidReceiveConversionDataEvent(conversionData);
		}
	}
	
	public void didReceiveConversionDataWithError(string error) {
		if(DidReceiveConversionDataWithErrorEvent != null){
			DidReceiveConversionDataWithErrorEvent(error);
		}
	}
	
	public void didFinishValidateReceipt(string validateResult) {
		if(DidFinishValidateReceiptEvent != null){
			DidFinishValidateReceiptEvent(validateResult);
		}
	}
	
	public void didFinishValidateReceiptWithError(string error) {
		if(DidFinishValidateReceiptWithErrorEvent != null){
			DidFinishValidateReceiptWithErrorEvent(error);
		}
	}
	
	public void onAppOpenAttribution(string validateResult) {
		if(OnAppOpenAttributionEvent != null){
			OnAppOpenAttributionEvent(validateResult);
		}
	}
	
	public void onAppOpenAttributionFailure(string error) {
		if(OnAppOpenAttributionFailureEvent != null){
			OnAppOpenAttributionFailureEvent(error);
		}
	}
	
	public void onInAppBillingSuccess (string res) {
		if(OnInAppBillingSuccessEvent != null){
			OnInAppBillingSuccessEvent(res);
		}
	}
	
	public void onInAppBillingFailure(string error) {
		if(OnInAppBillingFailureEvent != null){
			OnInAppBillingFailureEvent(error);
		}
	}


}
