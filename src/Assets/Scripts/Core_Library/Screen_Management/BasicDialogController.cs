namespace Assets.Scripts.Core_Library.Screen_Management
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The dialog that every plain message, confirmation and error goes through (BasicDialogPresenter
    /// fills it): a title, a message, an optional input field, and confirm, cancel and middle buttons.
    /// A prefab may leave out any of them, so callers check each for null before touching it.
    /// </summary>
    public class BasicDialogController : ScreenDialogController
    {
        public TextMeshProUGUI DialogTitleText;

        public TextMeshProUGUI DialogMessage;

        /// <summary>
        /// Shown only when the presenter asks for text input; the caller reads its text on confirm.
        /// </summary>
        public InputField InputField;

        public Button ConfirmButton;

        public TextMeshProUGUI ConfirmButtonText;

        public Button CancelButton;

        public TextMeshProUGUI CancelButtonText;

        /// <summary>
        /// A third button that does nothing by itself: the caller that shows it gives it its listener.
        /// </summary>
        public Button MiddleButton;

        public TextMeshProUGUI MiddleButtonText;

        /// <summary>
        /// Wires the confirm button to DialogDidConfirm and the cancel button to DialogDidCancel.
        /// </summary>
        protected virtual void Start()
        {
            if (ConfirmButton.NonNull())
            {
                ConfirmButton.onClick.AddListener(DialogDidConfirm);
            }
            if (CancelButton.NonNull())
            {
                CancelButton.onClick.AddListener(DialogDidCancel);
            }
        }
    }
}
