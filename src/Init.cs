/*
 * Starts Google Play billing and reports through a bool callback whether billing is supported.
 * Execute attaches the support handlers before calling init so the answer is caught. Destroy
 * detaches them once the request is finished.
 */
using System;
using UnityEngine;

/// <summary>
/// Android initialize query
/// </summary>
class Init : IAndroidStoreRequest {

  private Action<bool> callback;

  public Init(Action<bool> supportedCallback) {
    this.callback = supportedCallback;
  }

  public void Execute() {

    GoogleIABManager.billingSupportedEvent += onBillingSupported;
    GoogleIABManager.billingNotSupportedEvent += onBillingNotSupported;

    GoogleIAB.init("GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
    GoogleIAB.setAutoVerifySignatures(true);
  }

  public void Destroy() {
    GoogleIABManager.billingSupportedEvent -= onBillingSupported;
    GoogleIABManager.billingNotSupportedEvent -= onBillingNotSupported;
  }

  void onBillingSupported() {
    callback(true);
  }

  void onBillingNotSupported(String error) { 
    UnityEngine.Debug.Log("Init Request : Billing not supported: " + error);
    callback(false);
  }
}
