/*
 * Records a short GIF from a dedicated camera and passes the saved file to a native share call. A
 * click starts SaveGif only while the recorder is paused. SaveGif records for two seconds, saves,
 * then polls each frame until the recorder's save callback sets the path and ready flag, giving up
 * after FRAMES_TO_WAIT frames. The button stays disabled with a spinner showing until sharing
 * starts or the wait ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Moments;
using TMPro;

[RequireComponent(typeof(Button))]
public class ShareButton : MonoBehaviour {
	public Camera cam;
	public Recorder recorder;
	public HeroViewer heroViewer;
	public GameObject waitingSpinner = null;
	public Button button;
	private string _saveFilePath = string.Empty;
	public NativeShare shareScript;
	private bool _readyToShare = false;
	private const int FRAMES_TO_WAIT = 3000;
	public string sharingTextLocalizationID = string.Empty;

	private void Awake()
	{
		button.onClick.AddListener(delegate
		{
			OnShare();
		});
		button.interactable = true;
		waitingSpinner.NullSafeSetActive(false);
		cam.enabled = false;
		// A square aspect matches the square GIF resolution set below.
		cam.aspect = 1f;
		
		recorder.OnFileSaved = OnFileSaved;
		recorder.SetResolution(LoginManager.Instance.lastGameLaunch.GIFResolution, LoginManager.Instance.lastGameLaunch.GIFResolution);
	}
    ///<summary>Starts the gif saving process.  If it's ready, automatically triggers the event to send it to Native Share</summary>
	private void OnShare()
	{
		if (recorder.State == RecorderState.Paused)
        {
		    // Stopping all coroutines first means only one SaveGif runs at a time.
		    StopAllCoroutines();
		    StartCoroutine(SaveGif());
        }
	}
	
	private IEnumerator SaveGif()
	{
        if(heroViewer != null)
        {
            heroViewer.PlayCelebrate();
        }

		// The flag is reset before saving so an earlier save cannot trigger a share of the old
		// path.
		_readyToShare = false;
		cam.enabled = true;
		button.interactable = false;
		waitingSpinner.NullSafeSetActive(true);
        recorder.Record();
        yield return new WaitForSeconds(2f);
		recorder.Save("shareGIF");
		cam.enabled = false;

		// FRAMES_TO_WAIT counts frames, not seconds. For example, 3000 frames at 60 frames per
		// second is about 50 seconds.
		for (int i = 0;i < FRAMES_TO_WAIT;i++)
		{
			if(_readyToShare)
            {
				shareScript.ShareWithText(_saveFilePath, GameDataManager.getLocalizedString(sharingTextLocalizationID));
				break;
            }
			yield return null;
		}
		button.interactable = true;
		waitingSpinner.NullSafeSetActive(false);
	}

	/// <summary>
	/// Recorder callback; the path and flag it sets are what the polling loop in SaveGif waits for.
	/// </summary>
	private void OnFileSaved(int id, string filepath)
	{
		_saveFilePath = filepath;
		_readyToShare = true;
	}
}
