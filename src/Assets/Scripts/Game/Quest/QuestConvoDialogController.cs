/*
 * Plays a chain of quest conversation steps inside a dialog. Each step is a row in
 * GameDataManager.questConvosData, keyed by ID, that names up to two characters, the speaker side,
 * a localized line and the ID of the next step. InitWithConvoID shows the first row through
 * playConvoWithID, which resets the name labels, starts one coroutine per side to load or reuse
 * that side's character prefab from an asset bundle, and shows the speaker's name. Any of the
 * three next buttons calls onNextButtonClicked, which plays the row in nextConvoID, or destroys
 * the characters and confirms the dialog when there is no next row or playConvoWithID returns
 * false. Per-side request counters let a newer character load take over from an older one still in
 * flight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.UI;
using AssetBundles;
using Assets.Scripts.Core_Library.Screen_Management;


namespace Assets.Scripts.Game.Quest
{
    public class QuestConvoDialogController : ScreenDialogController
    {
        /// <summary>
        /// Prepended to a character name to form the asset bundle name it is loaded from and
        /// unloaded by. For example, prefab Guide is loaded from bundle npc_Guide.
        /// </summary>
        public static string assetBundlePrefix = "npc_";

        /// <summary>
        /// Start wires each of the three buttons that is assigned to onNextButtonClicked, so
        /// clicking any of them advances the conversation.
        /// </summary>
        public Button nextSequenceButton;
        public TextMeshProUGUI nextSequenceButtonText;
        public Button nextSequenceBackgroundButton;
        public Button nextSequenceForegroundButton;

        /// <summary>
        /// Each name label is paired with a background image. playConvoWithID hides all four at
        /// every step and then shows only the speaker side's pair.
        /// </summary>
        public TextMeshProUGUI nameTextLeft;
        public Image nameTextLeftBG;
        public TextMeshProUGUI nameTextRight;
        public Image nameTextRightBG;

        /// <summary>
        /// These are the parents for the instantiated character prefabs. The speaker's parent is
        /// moved to last sibling so it draws above the other side.
        /// </summary>
        public GameObject charLeftLocation;
        public GameObject charRightLocation;


        /// <summary>
        /// Each side keeps the animation ID it last passed to Show. A following row with the same
        /// ID calls Show(null) instead of passing the ID again.
        /// </summary>
        private QuestConvoCharacter currentCharLeft = null;
        private string currentAnimLeftID = null;
        private QuestConvoCharacter currentCharRight = null;
        private string currentAnimRightID = null;
        /// <summary>
        /// Each load coroutine increments its side's counter when it starts. A load that finishes
        /// after a newer one began throws its result away. For example, rows A then B on the left
        /// get 1 and 2; when A's load completes the counter reads 2, so A unloads its bundle and
        /// exits.
        /// </summary>
        private int loadLeftRequest = 0;
        private int loadRightRequest = 0;
        /// <summary>
        /// Holds the row's eventToDoAfterClick, or empty when the row has none. It is read on the
        /// next click, not when the row is shown.
        /// </summary>
        private string currentConvoPostClickEvent;
        private string nextConvoID;


        /// <summary>
        /// This is static, so it is shared by every instance and stays set between dialogs. While
        /// it is true, a click neither advances, closes, nor opens name editing.
        /// </summary>
        static private bool _blockProgress = false;
        static public bool BlockProgress
        {
            get
            {
                return _blockProgress;
            }
            set
            {
                _blockProgress = value;
            }
        }

        /// <summary>
        /// Startup
        /// </summary>
        private void Start()
        {
            // Each button is optional, so the dialog prefab can leave any of them unassigned.
            if (nextSequenceButton != null)
            {
                nextSequenceButton.onClick.AddListener(onNextButtonClicked);
            }

            if (nextSequenceBackgroundButton != null)
            {
                nextSequenceBackgroundButton.onClick.AddListener(onNextButtonClicked);
            }

            if (nextSequenceForegroundButton != null)
            {
                nextSequenceForegroundButton.onClick.AddListener(onNextButtonClicked);
            }

            CancelOnDialogDividerClick = false;
        }

        private void OnDestroy()
        {
            // Stopping the coroutines first keeps a pending character load from instantiating into
            // a dialog that is being torn down. Each remaining character is then destroyed and its
            // bundle unloaded, with the bundle name built from the object's name.
            StopAllCoroutines();

            if (currentCharLeft != null)
            {
                System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharLeft.name;

                DestroyImmediate(currentCharLeft.gameObject);
                AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                currentCharLeft = null;
            }

            if (currentCharRight != null)
            {
                System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharRight.name;

                DestroyImmediate(currentCharRight.gameObject);
                AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                currentCharRight = null;
            }
        }

        /// <summary>
        /// This is the public entry point, called with the first conversation ID. It discards the
        /// bool result, so a missing row only logs an error.
        /// </summary>
        public void InitWithConvoID(string convoID)
        {
            playConvoWithID(convoID);
        }

        /// <summary>
        /// Localizes the string ID, then replaces every "%p" with the local player's account name.
        /// For example, "Hi %p!" for account Sam becomes "Hi Sam!". If there is no local player,
        /// "%p" stays in the text.
        /// </summary>
        private string GetLocalizedStringForSpokenConvoTextWithPlayerNameTest(string convoString)
        {
            string localizedString = GameDataManager.getLocalizedString(convoString);

            // replace special characters %p with the player's name
            if (ClientAccountData.LocalPlayer != null)
            {
                localizedString = Regex.Replace(localizedString, @"(%p)", ClientAccountData.LocalPlayer.AccountName);
            }
            return localizedString;
        }

        /// <summary>
        /// convo contains: 
        /// characterPortraitLeft / characterPortraitRight = char to play the convo.  can be null for no character
        /// characterAnimLeft / characterAnimRight = animation to play in while talking, can be null for no animation to change to.
        /// speakerName = name of speaker.  use localization.
        /// speakerSide = right or left graphic for displaying this character
        /// stringID = localization string ID
        /// nextDialog = ID of another convo to play after this one
        /// eventToDoAfterClick = any special case event to fire after the player clicks through the dialog
        /// </summary>
        private bool playConvoWithID(string convoID)
        {
            // The result is true whenever a row was found, even though the character loads started
            // below finish later.
            bool playedConvo = false;

            // All labels are hidden first, so a row with no speaker name, or with an unrecognized
            // side, shows no name at all.
            if (nameTextLeft != null)
            {
                nameTextLeft.gameObject.SetActive(false);
            }
            if (nameTextLeftBG != null)
            {
                nameTextLeftBG.gameObject.SetActive(false);
            }
            if (nameTextRight != null)
            {
                nameTextRight.gameObject.SetActive(false);
            }
            if (nameTextRightBG != null)
            {
                nameTextRightBG.gameObject.SetActive(false);
            }


            IDictionary<string, object> convoRow = GameDataManager.questConvosData[convoID];
            if (convoRow != null)
            {
                playedConvo = true;

                // Stored here so the click that leaves this row can act on it.
                currentConvoPostClickEvent = convoRow.GetStringWithDefault("eventToDoAfterClick", string.Empty);

                // Left Character???
                if (!(convoRow["characterPortraitLeft"] as string).IsNullOrEmpty())
                {
                    // An empty portrait on a side that already has a character clears that side:
                    // the character is destroyed at once and its bundle unloaded.
                    StartCoroutine(LoadLeftCharacter(convoRow["characterPortraitLeft"] as string, convoRow));
                }
                else if (currentCharLeft != null)
                {
                    System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharLeft.name;

                    DestroyImmediate(currentCharLeft.gameObject);
                    AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                    currentCharLeft = null;
                }

                // Right Character???
                if (!(convoRow["characterPortraitRight"] as string).IsNullOrEmpty())
                {
                    // Same handling as the left side, using the right portrait and the right
                    // character.
                    StartCoroutine(LoadRightCharacter(convoRow["characterPortraitRight"] as string, convoRow));
                }
                else if (currentCharRight != null)
                {
                    System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharRight.name;

                    DestroyImmediate(currentCharRight.gameObject);
                    AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                    currentCharRight = null;
                }

                // speaker's name
                if ((convoRow["speakerSide"] as string).ToLower() == "left")
                {
                    // The speaker side is matched case-insensitively. The speaker's location is
                    // raised above the other side, and its background is raised before its text so
                    // the name draws over it. The name is shown only when speakerName is non-empty
                    // and both the label and its background are assigned.
                    charLeftLocation.gameObject.transform.SetAsLastSibling();
                    if (!(convoRow["speakerName"] as string).IsNullOrEmpty() && nameTextLeft != null && nameTextLeftBG != null)
                    {
                        nameTextLeftBG.gameObject.SetActive(true);
                        nameTextLeftBG.transform.SetAsLastSibling();
                        nameTextLeft.text = GameDataManager.getLocalizedString(convoRow["speakerName"] as string);
                        nameTextLeft.gameObject.SetActive(true);
                        nameTextLeft.transform.SetAsLastSibling();
                    }
                }
                else if ((convoRow["speakerSide"] as string).ToLower() == "right")
                {
                    charRightLocation.gameObject.transform.SetAsLastSibling();
                    if (!(convoRow["speakerName"] as string).IsNullOrEmpty() && nameTextRight != null && nameTextRightBG != null)
                    {
                        nameTextRightBG.gameObject.SetActive(true);
                        nameTextRightBG.transform.SetAsLastSibling();
                        nameTextRight.text = GameDataManager.getLocalizedString(convoRow["speakerName"] as string);
                        nameTextRight.gameObject.SetActive(true);
                        nameTextRight.transform.SetAsLastSibling();
                    }
                }



                // next conversation
                nextConvoID = convoRow["nextDialog"] as string;

                // Button Text
                if (nextSequenceButtonText != null)
                {
                    // The default text is not localized; only the override goes through
                    // localization.
                    string buttonText = "Continue";
                    if (!(convoRow["nextDialogButtonTextOverride"] as string).IsNullOrEmpty())
                    {

                        buttonText = GameDataManager.getLocalizedString(convoRow["nextDialogButtonTextOverride"] as string);
                    }

                    nextSequenceButtonText.text = buttonText;
                }


                // Raised after the speaker's parts so the buttons stay on top of characters and
                // names. The main button is raised last, so it ends up topmost.
                if (nextSequenceForegroundButton != null)
                {
                    nextSequenceForegroundButton.gameObject.transform.SetAsLastSibling();
                }

                if (nextSequenceButton != null)
                {
                    nextSequenceButton.gameObject.transform.SetAsLastSibling();
                }
            }
            else
            {
                // The labels are already hidden at this point, and the false result makes a click
                // close the dialog.
                RxLog.Error("** QuestConvoDialogController: couldn't find convoID to play: " + convoID);
            }

            return playedConvo;
        }

        private void onNextButtonClicked()
        {
            bool showEditPlayerUsername = false;

            // Only editPlayerName changes anything here, and its effect waits until the
            // conversation has advanced or closed.
            if (currentConvoPostClickEvent != string.Empty)
            {
                switch (currentConvoPostClickEvent)
                {
                    case "requestNotificationPermission":
                        break;
                    case "editPlayerName":
                        showEditPlayerUsername = true;
                        break;
                }
            }

            if (!BlockProgress)
            {
                bool playedConvo = false;
                if (!nextConvoID.IsNullOrEmpty())
                {
                    // The next row is played before deciding whether to close, so a bad nextDialog
                    // ID closes the dialog instead of leaving it stuck.
                    playedConvo = playConvoWithID(nextConvoID);
                }

                if (!playedConvo)
                {
                    // Uses deferred Destroy without unloading bundles; OnDestroy later unloads any
                    // character still referenced.
                    if (currentCharLeft != null)
                    {
                        Destroy(currentCharLeft.gameObject);
                    }
                    if (currentCharRight != null)
                    {
                        Destroy(currentCharRight.gameObject);
                    }

                    DialogDidConfirm();
                }

                if (showEditPlayerUsername)
                {
                    // Opens after advancing or after DialogDidConfirm, so name editing appears
                    // over whatever follows.
                    UserAccountsManager.Instance.ShowEditPlayerName();
                }
            }
        }

        private IEnumerator LoadLeftCharacter(string prefabName, IDictionary<string, object> convoRow)
        {
            // Captures this call's request number so it can tell later whether a newer load for
            // the left side has started.
            int request = ++loadLeftRequest;
            // if we have a character already but it's not the correct one for this convo, kill it and remove the assetbundle
            if (currentCharLeft != null && currentCharLeft.characterName != prefabName)
            {
                // The match is checked against characterName, but the bundle to unload is named
                // from the object's name.
                System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharLeft.name;

                DestroyImmediate(currentCharLeft.gameObject);
                AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                currentCharLeft = null;
            }

            // load the character from the asset bundle on the server
            if (currentCharLeft == null)
            {
                // StartCoroutine runs this body at once up to the first yield. When the character
                // is reused, the Show and Speak calls below therefore happen inside
                // playConvoWithID. A fresh load is polled once per frame until it is done.
                AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.LoadAssetAsync(QuestConvoDialogController.assetBundlePrefix + prefabName, prefabName, typeof(GameObject), false);
                while (loadOperation != null && !loadOperation.IsDone())
                {
                    yield return null;
                }

                // was the load sucessful??
                if (loadOperation == null)
                {
                    // A null operation means no load was started, so nothing is shown on this side
                    // for the row.
                    yield break;
                }

                // a newer request for this side has started; release this load and let that one place the character
                if (request != loadLeftRequest)
                {
                    AssetBundleManager.UnloadAssetBundle(QuestConvoDialogController.assetBundlePrefix + prefabName);
                    yield break;
                }

                // The instance is placed at the location's origin with unit scale, and the
                // QuestConvoCharacter may sit on a child object.
                GameObject charAsset = Instantiate<GameObject>(loadOperation.GetAsset<GameObject>());
                charAsset.transform.SetParent(charLeftLocation.transform);
                charAsset.transform.localPosition = Vector3.zero;
                charAsset.transform.localScale = Vector3.one;

                currentCharLeft = charAsset.GetComponentInChildren<QuestConvoCharacter>();
            }


            // see if we need to do any changes to the character.  same character, specific Animation??
            string animID = convoRow["characterAnimLeft"] as string;
            // A changed animation ID, null included, is passed to Show; an unchanged one gives
            // Show(null).
            if (currentAnimLeftID != animID)
            {
                currentAnimLeftID = animID;
                currentCharLeft.Show(animID);
            }
            else
            {
                currentCharLeft.Show(null);
            }
            // Only the speaking side says the localized line; the other side is shown but stays
            // silent.
            if ((convoRow["speakerSide"] as string).ToLower() == "left")
            {
                string localizedString = GetLocalizedStringForSpokenConvoTextWithPlayerNameTest(convoRow["stringID"] as string);
                currentCharLeft.Speak(localizedString, null);
            }
        }

        private IEnumerator LoadRightCharacter(string prefabName, IDictionary<string, object> convoRow)
        {
            // Works like LoadLeftCharacter, except a newly placed character is mirrored.
            int request = ++loadRightRequest;
            // if we have a character already but it's not the correct one for this convo, kill it and remove the assetbundle
            if (currentCharRight != null && currentCharRight.characterName != prefabName)
            {
                System.String charAssetBundleName = QuestConvoDialogController.assetBundlePrefix + currentCharRight.name;

                DestroyImmediate(currentCharRight.gameObject);
                AssetBundleManager.UnloadAssetBundle(charAssetBundleName);

                currentCharRight = null;
            }

            // load the character from the asset bundle on the server
            if (currentCharRight == null)
            {
                // Loading and polling are the same as on the left side.
                AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.LoadAssetAsync(QuestConvoDialogController.assetBundlePrefix + prefabName, prefabName, typeof(GameObject), false);
                while (loadOperation != null && !loadOperation.IsDone())
                {
                    yield return null;
                }

                // was the load sucessful??
                if (loadOperation == null)
                {
                    yield break;
                }

                // a newer request for this side has started; release this load and let that one place the character
                if (request != loadRightRequest)
                {
                    AssetBundleManager.UnloadAssetBundle(QuestConvoDialogController.assetBundlePrefix + prefabName);
                    yield break;
                }

                GameObject charAsset = Instantiate<GameObject>(loadOperation.GetAsset<GameObject>());
                charAsset.transform.SetParent(charRightLocation.transform);
                charAsset.transform.localPosition = Vector3.zero;
                charAsset.transform.localScale = Vector3.one;

                // The component is looked up before mirroring, because its spokenText transform is
                // needed to undo the flip.
                currentCharRight = charAsset.GetComponentInChildren<QuestConvoCharacter>();

                // Mirror Scene
                charAsset.transform.localScale = new Vector3(-1.0f * charAsset.transform.localScale.x,
                    charAsset.transform.localScale.y,
                    charAsset.transform.localScale.z);

                // Make sure text isn't mirrored.
                currentCharRight.spokenText.transform.localScale = new Vector3(-1.0f * currentCharRight.spokenText.transform.localScale.x,
                    currentCharRight.spokenText.transform.localScale.y,
                    currentCharRight.spokenText.transform.localScale.z);
            }


            // see if we need to do any changes to the character.  same character, specific Animation??
            string animID = convoRow["characterAnimRight"] as string;
            // The same animation rule as on the left, using characterAnimRight.
            if (currentAnimRightID != animID)
            {
                currentAnimRightID = animID;
                currentCharRight.Show(animID);
            }
            else
            {
                currentCharRight.Show(null);
            }

            // The right character speaks only when the row's speakerSide is right.
            if ((convoRow["speakerSide"] as string).ToLower() == "right")
            {
                string localizedString = GetLocalizedStringForSpokenConvoTextWithPlayerNameTest(convoRow["stringID"] as string);
                currentCharRight.Speak(localizedString, null);
            }
        }
    }
}
