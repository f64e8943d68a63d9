using UnityEngine;
using UnityEngine.UI;
using Matrix;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;

using Assets.Scripts.Game.Shared;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;

namespace Assets.Scripts.Game.Tutorial {
	/// <summary>
	/// Draws tutorial arrows, a tooltip, a spotlight and a full-screen input blocker; the spotlight
	/// grid doubles as the blocker.
	/// </summary>
	public class TutorialOverlay : MonoBehaviour {
		public GameObject uiRoot;

		[RequiredForScreen]
		public Image arrowLeft;
		[RequiredForScreen]
		public Image arrowRight;
		[RequiredForScreen]
		public Image arrowTop;
		[RequiredForScreen]
		public Image arrowBottom;

        [RequiredForScreen]
        public Image tooltipBox;
		[RequiredForScreen]
		public TextMeshProUGUI tooltipText;
        [RequiredForScreen]
        public Button tooltipButton;
		[RequiredForScreen]
		public TextMeshProUGUI tooltipButtonText;

		public UnityEngine.UI.GridLayoutGroup spotlightGrid;	//hide this grid if you need to.. has 30 blocker polys
		public UnityEngine.UI.Image spotlightSpot;	//will position and re-order this poly to be in the right spot

		bool inputBlockerActive = false;
		/// <summary>
		/// Counts outstanding TempHideInputBlocker calls; the blocker reappears only when this
		/// drops back to zero.
		/// </summary>
		int tempHideBlockerCount = 0;	//how many people are trying to have us move the blocker out of the way

		List<Image> arrowInstances = new List<Image>();

		void Start () {

        }

        public void Reset() {
			arrowLeft.gameObject.SetActive(false);
			arrowRight.gameObject.SetActive(false);
			arrowTop.gameObject.SetActive(false);
			arrowBottom.gameObject.SetActive(false);
			tooltipBox.gameObject.SetActive(false);
			tooltipText.gameObject.SetActive(false);
			tooltipButton.gameObject.SetActive(false);
			tooltipButtonText.gameObject.SetActive(false);

			// Arrow clones are detached and destroyed here; the four template arrows are only
			// hidden and never destroyed.
			foreach (Image arrowImage in arrowInstances) {
				arrowImage.gameObject.transform.SetParent(null);
				arrowImage.gameObject.transform.DetachChildren();
				Destroy(arrowImage.gameObject);
			}
			arrowInstances.Clear();
			spotlightGrid.gameObject.transform.position = new Vector2 (0.0f, 0.0f);
			spotlightGrid.gameObject.SetActive(false);
			// Clears the blocker flag and any pending temp hides.
			inputBlockerActive = false;
			tempHideBlockerCount = 0;
			// Restores full opacity in case ShowInputBlocker(true) made the grid invisible.
			CanvasGroup spotlightCanvasGroup = spotlightGrid.gameObject.GetComponent<CanvasGroup>();
			if (spotlightCanvasGroup != null) {
				spotlightCanvasGroup.alpha = 1.0f;
			}
		}

		//default
		public void ShowArrowAt(TutorialCommandBase.Placement placement, Vector2 screenPos) {
			Image theArrow = null;
			if (placement == TutorialCommandBase.Placement.Left) {
				theArrow = arrowLeft;
			}
			else if (placement == TutorialCommandBase.Placement.Right) {
				theArrow = arrowRight;
			}
			else if (placement == TutorialCommandBase.Placement.Top)
			{
				theArrow = arrowTop;
			}
			else if (placement == TutorialCommandBase.Placement.Bottom)
			{
				theArrow = arrowBottom;
			}

			if (theArrow != null) {
				
				// Each call clones the template, so repeated calls stack arrows until Reset
				// removes them.
				Image newArrow = Instantiate(theArrow).GetComponent<Image>();
				arrowInstances.Add(newArrow);
				
				newArrow.gameObject.transform.SetParent(this.transform);
				newArrow.gameObject.transform.position = new Vector2(screenPos.x, screenPos.y);
				newArrow.gameObject.SetActive(true);
				// The clone's tween is reinitialized so it animates from its new position rather
				// than the template's.
				DOTweenAnimation dta = newArrow.gameObject.GetComponent<DOTweenAnimation>();
				if (dta != null) {
					dta.ReInitialize();
					dta.DOPlay();
				}
			}
		}

		/// <summary>
		/// Offsets the arrow by half the target plus half the arrow so their edges touch; e.g. a
		/// 100-wide target and 40-wide arrow on the Right put the arrow centre 70 units right of
		/// the target centre.
		/// </summary>
		public void ShowArrowAt(TutorialCommandBase.Placement placement, Vector2 objectCenterPos, float objectWidth, float objectHeight, Vector2 extraOffset) {
			float halfWidth = objectWidth * 0.5f;
			float halfHeight = objectHeight * 0.5f;
			
			// An unmatched placement leaves deltas at zero and the inner call then shows nothing.
			Image theArrow;
			float deltaX = 0.0f;
			float deltaY = 0.0f;
			if (placement == TutorialCommandBase.Placement.Left) {
				theArrow = arrowLeft;
				RectTransform rt = theArrow.gameObject.GetComponent<RectTransform> ();
				Rect rect = rt.rect;
				deltaX = -halfWidth - (rect.width * 0.5f);	//arrow half width

			}
			else if (placement == TutorialCommandBase.Placement.Right) {
				theArrow = arrowRight;
				RectTransform rt = theArrow.gameObject.GetComponent<RectTransform> ();
				Rect rect = rt.rect;
				deltaX = halfWidth + (rect.width * 0.5f);	//arrow half width
			}
			else if (placement == TutorialCommandBase.Placement.Top) {
				theArrow = arrowTop;	//arrow pointing down
				RectTransform rt = theArrow.gameObject.GetComponent<RectTransform> ();
				Rect rect = rt.rect;
				deltaY = halfHeight + (rect.height * 0.5f);
			}
			else if (placement == TutorialCommandBase.Placement.Bottom) {
				theArrow = arrowBottom;	//arrow pointing up
				RectTransform rt = theArrow.gameObject.GetComponent<RectTransform> ();
				Rect rect = rt.rect;
				deltaY = -halfHeight - (rect.height * 0.5f);
			}

			ShowArrowAt (placement, new Vector2(objectCenterPos.x + deltaX + extraOffset.x, objectCenterPos.y + deltaY + extraOffset.y));
		}

		public void ShowArrowAt(TutorialCommandBase.Placement placement, GameObject targetObj, Vector2 extraOffset) {
			RectTransform rt = targetObj.GetComponent<RectTransform> ();
			Rect rect = rt.rect;
			Vector2 pivot = rt.pivot;
			
			// Converts the pivot position to the rect centre; e.g. pivot x 0 with width 200 adds
			// 100.
			float pivotOffX = (0.5f - pivot.x) * rect.width;
			float pivotOffY = (0.5f - pivot.y) * rect.height;
			
			
			float halfWidth = rect.width / 2.0f;
			float halfHeight = rect.height / 2.0f;

			float posX = targetObj.transform.position.x;
			float posY = targetObj.transform.position.y;
			
			float targetX = posX + pivotOffX;
			float targetY = posY + pivotOffY;

			ShowArrowAt (placement, new Vector2 (targetX, targetY), halfWidth * 2, halfHeight * 2, extraOffset);
		}

		/// <summary>
		/// Coroutine so the tooltip is measured after TMP has laid out the new text at end of
		/// frame.
		/// </summary>
		IEnumerator DoActualShowTooltipAt(Vector2 worldPos, Vector2 extraOffset, bool keepOnscreen, string tooltipTextID, string buttonTextID, Vector2 tooltipBoxOffsets) {

			//IMPORTANT, when you run ShowTooltipAt, the text is about to change.. but it won't render out until the end of the frame
			//this will result in an error 50% of the time because the text field will either be the OLD text or the NEW text. depending if the game renders out
			//a frame or not. so to get around that, we wait for the end of the frame to re-record the height
			
			bool showText = false;
			bool showButton = false;
			
			if (!tooltipTextID.IsNullOrEmpty()) {
				showText = true;
				string localizedTooltip = GameDataManager.getLocalizedString(tooltipTextID);
				tooltipText.text = localizedTooltip;
			}

			yield return new WaitForEndOfFrame ();

			if (!buttonTextID.IsNullOrEmpty()) {
				showButton = true;
				string localizedButtonText = GameDataManager.getLocalizedString(buttonTextID);
				tooltipButtonText.text = localizedButtonText;
			}
			
			
			float posX = worldPos.x;
			float posY = worldPos.y;

			
			//need z axis position to be accurate so move this down, since the text has updated
			Vector3[] fourCornersArray = new Vector3[4];
			tooltipBox.rectTransform.GetWorldCorners(fourCornersArray);

			// Assumes every line has the height of the first; lineInfo[0] is read even when the
			// text is empty.
			float linesHeight = tooltipText.textInfo.lineCount * tooltipText.textInfo.lineInfo[0].lineHeight;
			// Extra height for padding around the text, added before halving.
			float boxSizePad = 120;
			linesHeight += boxSizePad;
			float baseWHalf = (fourCornersArray[2].x - fourCornersArray[1].x) / 2;
			float baseHHalf = linesHeight / 2;
			
			float slightShift = 4.0f;
			// tooltipBoxOffsets is a direction (-1, 0 or 1 per axis) that moves the box by its own
			// half size plus 4 so it sits beside the point rather than on it.
			posX += tooltipBoxOffsets.x * (baseWHalf + slightShift);
			posY += tooltipBoxOffsets.y * (baseHHalf + slightShift);
			
			
			float fudge = 0.0f;
			
			RectTransform upperRightRT = Assets.Scripts.Game.Shared.RootCanvasHelper.instance.upperRightAnchor;
			RectTransform lowerLeftRT = Assets.Scripts.Game.Shared.RootCanvasHelper.instance.lowerLeftAnchor;
			// Keeps the box within the screen anchors, with a 20-unit margin horizontally and none
			// vertically; only one side per axis is corrected.
			if (fudge + posX + baseWHalf > upperRightRT.transform.position.x - 20.0f) {
				posX += upperRightRT.transform.position.x - (20.0f + posX + baseWHalf);
			}
			else if (posX - fudge - baseWHalf < lowerLeftRT.transform.position.x - 20.0f) {
				posX -= posX - 20.0f - baseWHalf - lowerLeftRT.transform.position.x;
			}
			
			if (fudge + posY + baseHHalf > upperRightRT.transform.position.y) {
				posY += upperRightRT.transform.position.y - (fudge + posY + baseHHalf);
			}
			else if (posY - fudge - baseHHalf < lowerLeftRT.transform.position.y) {
				posY -= (posY - fudge - baseHHalf - lowerLeftRT.transform.position.y);
			}
			
			
			tooltipBox.gameObject.transform.position = new Vector2(posX, posY);
			RectTransform tooltipRectTrans = tooltipBox.gameObject.GetComponent<RectTransform>();
			Vector2 anchoredPos = tooltipRectTrans.anchoredPosition;
			// extraOffset is applied in anchored space after the world position is set, so it is
			// not clamped to the screen.
			tooltipRectTrans.anchoredPosition = new Vector2(anchoredPos.x + extraOffset.x, anchoredPos.y + extraOffset.y);
			fudge = fudge + 1.0f;
			
			// The box stays hidden when there is no tooltip text, even if a button label was set.
			tooltipBox.gameObject.SetActive(showText);
			tooltipText.gameObject.SetActive(showText);
			tooltipButton.gameObject.SetActive(showButton);
			tooltipButtonText.gameObject.SetActive(showButton);
		}

		//default
		public void ShowTooltipAt(Vector2 worldPos, Vector2 extraOffset, bool keepOnscreen, string tooltipTextID, Vector2 tooltipBoxOffsets, string buttonTextID = null) {

			StartCoroutine(DoActualShowTooltipAt(worldPos, extraOffset, keepOnscreen, tooltipTextID, buttonTextID, tooltipBoxOffsets));
		}
		
		/// <summary>
		/// toolWidth and toolHeight are zero, so the start point is the target's edge; the outward
		/// shift comes from offsetDirection in the coroutine.
		/// </summary>
		public void ShowTooltipAt(TutorialCommandBase.Placement placement, Vector2 objectCenterPos, float objectWidth, float objectHeight, Vector2 extraOffset, string tooltipTextID, string buttonTextID = null, Transform targetTrans = null) {

			float halfWidth = objectWidth * 0.5f;
			float halfHeight = objectHeight * 0.5f;
			
			// Text is set here before the coroutine also sets it, giving TMP the new text one
			// frame earlier.
			if (!tooltipTextID.IsNullOrEmpty()) {
				string localizedTooltip = GameDataManager.getLocalizedString(tooltipTextID);
				tooltipText.text = localizedTooltip;
			}
			
			float deltaX = 0.0f;
			float deltaY = 0.0f;
			
			float toolWidth = 0.0f;
			float toolHeight = 0.0f;
			
			Vector2 offsetDirection = new Vector2(0,0);
			
			if (placement == TutorialCommandBase.Placement.Left) {
				deltaX = -halfWidth - (toolWidth * 0.5f);	//tip half width
				offsetDirection.x = -1;
			}
			else if (placement == TutorialCommandBase.Placement.Right) {
				deltaX = halfWidth + (toolWidth * 0.5f);	//tip half width
				offsetDirection.x = 1;
			}
			else if (placement == TutorialCommandBase.Placement.Top) {
				deltaY = halfHeight + (toolHeight * 0.5f);
				offsetDirection.y = 1;
			}
			else if (placement == TutorialCommandBase.Placement.Bottom) {
				deltaY = -halfHeight - (toolHeight * 0.5f);
				offsetDirection.y = -1;
			}
			
			ShowTooltipAt (new Vector2(objectCenterPos.x + deltaX, objectCenterPos.y + deltaY), extraOffset, true, tooltipTextID, offsetDirection, buttonTextID);			
			
		}
		
		public void ShowTooltipAt(TutorialCommandBase.Placement placement, GameObject targetObj, Vector2 extraOffset, string tooltipTextID, string buttonTextID = null) {
			
			if (!tooltipTextID.IsNullOrEmpty()) {
				string localizedTooltip = GameDataManager.getLocalizedString(tooltipTextID);
				tooltipText.text = localizedTooltip;
			}
			
			
			RectTransform rt = targetObj.GetComponent<RectTransform> ();
			Vector2 pivot = rt.pivot;
			
			Vector3[] fourCornersArray = new Vector3[4];
			rt.GetWorldCorners(fourCornersArray);
			
			
			// Uses world corners so the size includes any scaling of the target, unlike rect-based
			// overloads.
			float halfWidth = (fourCornersArray[2].x - fourCornersArray[1].x) / 2;
			float halfHeight = (fourCornersArray[1].y - fourCornersArray[0].y) / 2;
			
			float tipHalfWidth = halfWidth;
			float tipHalfHeight = halfHeight;
			
			float pivotOffX = (0.5f - pivot.x) * halfWidth *2 ;
			float pivotOffY = (0.5f - pivot.y) * halfHeight * 2;
			
			float posX = targetObj.transform.position.x;
			float posY = targetObj.transform.position.y;
			
			float targetX = posX + pivotOffX;
			float targetY = posY + pivotOffY;
			
			ShowTooltipAt (placement, new Vector2 (targetX, targetY), tipHalfWidth * 2.0f, tipHalfHeight * 2.0f, extraOffset, tooltipTextID, buttonTextID, targetObj.transform);
		}
		
		
		//ugh! necessary to prevent tweening clicks while performing some operation
		public void ShowSpotlightAt(Vector3 worldPos)
		{
			
			// The grid is shown before children are read so their positions are current.
			spotlightGrid.gameObject.SetActive (true);
			
			Camera sourceCam = Camera.current;
			if (sourceCam == null) {
				sourceCam = Camera.main;
			}
			
			//let's get each child's position
			List<Vector2> worldPoses = new List<Vector2>();
			// One slot per grid child (30); only the interior cells below are filled.
			for (int i=0; i < 30; i++) {
				worldPoses.Add (new Vector2 (0.0f, 0.0f));
			}
			
			RectTransform theGridRT = spotlightGrid.gameObject.GetComponent<RectTransform>();
			theGridRT.anchoredPosition = new Vector2 (0.0f, 0.0f);
			
			//we can probably write this better, but the grid is currently 4x5, and we are looking for which middle kid is closest to our click
			for (int r=1; r <= 3; r++) {	//l-r = 3
				
				for (int c=1; c <= 4; c++) {	//t-b = 4
					
					int theIndex = r * 6 + c;		//each row has a border, which should be ignored
					
					Image theDot = spotlightGrid.gameObject.transform.GetChild(theIndex).gameObject.GetComponent<Image>();
					RectTransform theDotRT = theDot.gameObject.GetComponent<RectTransform>();
					Rect theDotRect = theDotRT.rect;
					Vector2 theDotPivot = theDotRT.pivot;
					
					float pivotOffX = (0.5f - theDotPivot.x) * theDotRect.width;
					float pivotOffY = (0.5f - theDotPivot.y) * theDotRect.height;
					
					float posX = theDot.gameObject.transform.position.x ;
					float posY = theDot.gameObject.transform.position.y	;
					
					float targetX = posX + pivotOffX;
					float targetY = posY + pivotOffY;
					worldPoses[theIndex] = new Vector2(targetX, targetY);
					
				}
			}
			
			// Squared distances are compared, so no square root is needed.
			float smallestDist = 100000000.0f;
			int idClosest = 0;
			for (int r=1; r <= 3; r++) {	//l-r = 3
				
				for (int c=1; c <= 4; c++) {	//t-b = 4
					int theIndex = r * 6 + c;		//each row has a border, which should be ignored
					
					float dx = worldPos.x - worldPoses[theIndex].x;
					float dy = worldPos.y - worldPoses[theIndex].y;
					
					float testDist = (dx*dx)+(dy*dy);
					
					if (testDist < smallestDist) {
						smallestDist = testDist;
						idClosest = theIndex;
					}
					
					
					
				}
			}
			
			//let's also re-arrange this so the clicked thing is above it, otherwise things do not render as expected
			spotlightSpot.gameObject.transform.SetSiblingIndex(idClosest);
			
			//so we need to compute the offset from the closest thing to where we clicked.
			float objOffWorldX = worldPos.x - worldPoses[idClosest].x;
			float objOffWorldY = worldPos.y - worldPoses[idClosest].y;
			
			//and use that to set our world pos to be where the tips are based off the currnet position
			Vector2 currPos = spotlightGrid.gameObject.transform.position;
			// Shifts the whole grid by the leftover distance so the hole centre lands exactly on
			// worldPos.
			Vector2 targetPos = new Vector2(currPos.x + objOffWorldX, currPos.y + objOffWorldY);
			spotlightGrid.gameObject.transform.position = targetPos;
		}
		
		
		public void ShowSpotlightAt(GameObject target, Vector2 extraOffset) {
			RectTransform rt = target.GetComponent<RectTransform> ();
			Rect rect = rt.rect;
			Vector2 pivot = rt.pivot;
			
			float pivotOffX = (0.5f - pivot.x) * rect.width;
			float pivotOffY = (0.5f - pivot.y) * rect.height;
			
			float posX = target.transform.position.x	;
			float posY = target.transform.position.y;
			
			float targetX = posX + pivotOffX;
			float targetY = posY + pivotOffY;
			ShowSpotlightAt (new Vector3 (targetX + extraOffset.x, targetY + extraOffset.y));
		}
		
		
		public void HideSpotlight() {
			
			spotlightGrid.gameObject.SetActive (false);
		}
		
		//default
		public void ShowInputBlocker(bool useClear = false) {
			inputBlockerActive = true;

			// Moving the spot to index 0 puts it in the top corner of the grid, out of the middle.
			spotlightSpot.gameObject.transform.SetSiblingIndex(0);
			
			RectTransform theGridRT = spotlightGrid.gameObject.GetComponent<RectTransform>();
			theGridRT.anchoredPosition = new Vector2 (0.0f, 0.0f);
			
			// While temp-hidden, the blocker is armed but stays invisible until the count reaches
			// zero.
			if (tempHideBlockerCount == 0) {
				spotlightGrid.gameObject.SetActive (true);
			}

			//turn alpha of all spotlight elements to 0
			//we can leave the spotlight blocking controller true, but we won't see it for this tutorial
			if (useClear) {
				CanvasGroup spotlightCanvasGroup = spotlightGrid.gameObject.GetComponent<CanvasGroup>();
				if (spotlightCanvasGroup != null) {
					spotlightCanvasGroup.alpha = 0.0f;
				}
			}

		}
		
		public void HideInputBlocker() {
			inputBlockerActive = false;
			// A full hide cancels all pending temp hides.
			tempHideBlockerCount = 0;
			spotlightGrid.gameObject.SetActive (false);
			CanvasGroup spotlightCanvasGroup = spotlightGrid.gameObject.GetComponent<CanvasGroup>();
			if (spotlightCanvasGroup != null) {
				spotlightCanvasGroup.alpha = 1.0f;
			}

		}
		public void TempHideInputBlocker() {
		
			tempHideBlockerCount ++;
			spotlightGrid.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Re-shows the blocker only while it is active, so a late unhide after HideInputBlocker
		/// cannot re-show it.
		/// </summary>
		public void TempUnHideInputBlocker() {
			if (tempHideBlockerCount > 0) {
				tempHideBlockerCount --;
			}
			if (inputBlockerActive) {
				if (tempHideBlockerCount == 0) {
					spotlightGrid.gameObject.SetActive (true);
				}
			}
		}
		
		
	}
}
