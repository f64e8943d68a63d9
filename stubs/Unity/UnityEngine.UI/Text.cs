// Stand-in of the Unity engine: Text, the legacy UI label (its text is kept, not drawn).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		/// <summary>The label's text; null is kept as the empty string.</summary>
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
