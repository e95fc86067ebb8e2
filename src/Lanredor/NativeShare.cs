/*
 * Opens the Android share sheet with a message followed by this app's store page link. Start
 * builds the link from the package name. Share starts ShareContent only when no share is already
 * running. ShareContent waits one second, then sends a plain-text ACTION_SEND intent through a
 * chooser when not running in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Lanredor
{
    public class NativeShare : MonoBehaviour
    {


        #region Native Share

        public string subject;
        public string ShareMessage;

        private bool isProcessing;

        private string url = string.Empty;

        private void Start()
        {

            // Share called before Start has run would send the message with an empty link.
            url = "https://play.google.com/store/apps/details?id=" + AndroidNativeFunctions.GetAppInfo().packageName;
        }

        public void Share()
        {
            // isProcessing stops taps during the one-second wait from starting a second share
            // sheet.
            if (!isProcessing)
            {
                StartCoroutine(ShareContent());
            }
        }

        public IEnumerator ShareContent()
        {


            isProcessing = true;

            yield return new WaitForSeconds(1);

            // The editor has no Android activity, so the intent code is skipped there and only the
            // flag is reset.
            if (!Application.isEditor)
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ShareMessage);
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                // Uses the same EXTRA_TEXT key as the earlier putExtra, so it replaces that text:
                // the shared text is the message, a space and the store link.
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ShareMessage + " " + url);
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
                AndroidNativeFunctions.currentActivity.Call("startActivity", chooser);
            }
            isProcessing = false;
        }
        #endregion
    }
}
