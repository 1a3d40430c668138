/*
 * Shares either a screenshot or a bundled image through NativeShare, with a localized message.
 * ButtonShare hides the button image, locks the button, shows objectToShow and starts
 * CaptureScreenshot. CaptureScreenshot saves a PNG of the screen, restores the hidden elements
 * through ShowElements, then opens the share dialog. While a coroutine runs, _isProcessing blocks
 * a second share.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ShareButtonScript : MonoBehaviour
{
	public GameObject objectToShow;

	NativeShare _natShare;
	GameObject[] _hiddenObjects;
	bool _isProcessing;
	string _destination;
	string _message;
	Image buttonShare;

	private string imageName = "ImageShare";

	// Use this for initialization
	void Start ()
	{
		// Start must run before either button handler, because it loads the message and the
		// NativeShare and Image components they use.
		_message = Singleton<LocalizationManager>.Instance.GetLocalizedValue ("share_message") + "\nAndroid -> https://play.google.com/store/apps/details?id=com.MitedexStudios.HyperSwitch \niOS -> https://itunes.apple.com/us/app/hyper-switch/id1228642413?l=es&ls=1&mt=8";
		_natShare = GetComponent<NativeShare> ();
		buttonShare = this.gameObject.GetComponent<Image> ();

		_hiddenObjects = new GameObject[0];
	}

	public void ButtonShare ()
	{
		if (GetComponent<Button> ().interactable) {
			if (!_isProcessing) {
				buttonShare.enabled = false;
				GetComponent<Button> ().interactable = false;

				foreach (GameObject g in _hiddenObjects) {
					g.SetActive (false);
				}
				objectToShow.SetActive (true);

				StartCoroutine (CaptureScreenshot (_message));
			} 
		}
	}

	public void ButtonShareImage ()
	{
		if (!_isProcessing) {
			StartCoroutine (ShareResourcesImage (_message));
		}


	}

	public IEnumerator CaptureScreenshot (string text)
	{
		_isProcessing = true;

		// The file name is the local time to the second, so two captures in the same second write
		// to the same file.
		_destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");

		QualitySettings.antiAliasing = 0;
		// ReadPixels has to wait for the end of the frame so it reads the fully rendered frame,
		// with objectToShow visible.
		yield return new WaitForEndOfFrame ();

		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();

		yield return 0;

		byte[] dataToSave = screenTexture.EncodeToPNG ();

		File.WriteAllBytes (_destination, dataToSave);
		Object.DestroyObject (screenTexture);

		ShowElements ();

		_natShare.Share (text, _destination, string.Empty, string.Empty);
		_isProcessing = false;
		GetComponent<Button> ().interactable = true;
	}

	public IEnumerator ShareResourcesImage (string text)
	{
		_isProcessing = true;

		yield return new WaitForEndOfFrame ();

		Texture2D screenTexture = new Texture2D (1080, 1080, TextureFormat.RGB24, true);
		screenTexture.Apply ();

		// The image bytes come from a TextAsset under Resources and are written unchanged to a
		// timestamped PNG file.
		byte[] dataToSave = Resources.Load<TextAsset> ("Modular/Share/" + imageName).bytes;
	
		string destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");

		File.WriteAllBytes (destination, dataToSave);
		Object.DestroyObject (screenTexture);

		_natShare.Share (text, destination, string.Empty, string.Empty);
		_isProcessing = false;
		GetComponent<Button> ().interactable = true;

	}

	public void ShowElements ()
	{
		buttonShare.enabled = true;

		foreach (GameObject g in _hiddenObjects) {
			g.SetActive (true);
		}
		objectToShow.SetActive (false);
	}
}
