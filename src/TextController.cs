using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent( typeof(TextMesh) )]
[RequireComponent (typeof (MeshRenderer))]
public class TextController : MonoBehaviour {

	public bool oneLiner;

	private TextMesh textMesh;
	private Renderer textRenderer;

	[Range(0, 100)]
	public int maxTextSize = 80;
	[Range(0.5F, 20F)]
	public float frameWidth = 3;
	[Range(0, 20F)]
	public float frameHeight = 1;
	public TextAlignment alignment = TextAlignment.Center;

	public string text {
		get {return textMesh.text;}
		set { 
			if (textMesh == null) {
				textMesh = GetComponent<TextMesh> ();
			}
			// Restart from the largest size so new text is not fitted from a size shrunk for
			// earlier text.
			textMesh.fontSize = maxTextSize;
			textMesh.text = value;
			SetText ();
		}
	}

	// This makes sure that the shader is loaded
	// even when in edit mode.
	private void Awake() {
		SetUp ();
	}

	// This will setup the text mesh so it 
	// will respect the textAlignment
	private void SetUp() {

		// Make sure we have our textMesh before continue
		if (textMesh == null) {
			textMesh = GetComponent<TextMesh> ();
		}

		textMesh.characterSize = 0.1F;
		textMesh.alignment = alignment;

		// A height of zero or less forces one-line mode.
		if (frameHeight <= 0) {
			oneLiner = true;
		}

		// Set the anchor depenting on the rigth alignment
		if (oneLiner) {
			// One-liners anchor at the middle so they sit on the flat gizmo line. Multi-line text
			// anchors at the top and grows down to match the drawn frame.
			switch (alignment) {
			case TextAlignment.Left:
				textMesh.anchor = TextAnchor.MiddleLeft;
				break;
			case TextAlignment.Center:
				textMesh.anchor = TextAnchor.MiddleCenter;
				break;
			case TextAlignment.Right:
				textMesh.anchor = TextAnchor.MiddleRight;
				break;
			}
		} else {
			switch (alignment) {
			case TextAlignment.Left:
				textMesh.anchor = TextAnchor.UpperLeft;
				break;
			case TextAlignment.Center:
				textMesh.anchor = TextAnchor.UpperCenter;
				break;
			case TextAlignment.Right:
				textMesh.anchor = TextAnchor.UpperRight;
				break;
			}
		}
		// This is a fix to some print probelm that arrice whan rendering onto a 
		// plane wueth light effects.
		textRenderer = GetComponent<MeshRenderer> ();
		textRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		textRenderer.receiveShadows = false;

	}

	private void Start() {
		textMesh.fontSize = maxTextSize;
		SetText ();
	}

	private char[] separators = new char[] { ' ', '\n', '\t' };
	private string m_wrappedText = string.Empty;
	private void SetText() {
		
		if (frameWidth <= 0) {
			Debug.LogWarning ("framewidth is to small for " + gameObject.name);
			return;
		}

		// The string is split in two major strategis. The first will 
		// generate only one line without respecting the width of the frame.
		// This will iteratively scale down to much. This is great for dialoges
		// the reader can align a short single text idealy
		// without being to worried that the frame is to small.
		if (!oneLiner) {
			// Notise that this will wrap 
			// your paragraph in the boundaries of the frame and reiterly decrease
			// the frame if it doesn't seem to be respected.
			float length = 0.0f;
			m_wrappedText = string.Empty;
			string line = string.Empty;

			// Make an array of each word
			string[] words = textMesh.text.Split (separators);

			// Each word is measured by writing it into textMesh.text, so the words are split out
			// first. On a recursive call the text being split is the previous wrapped result,
			// whose line breaks count as separators.
			for ( int i = 0 ; i < words.Length ; i++ ) {
				string word = words [i].Trim ();

				// The first word always starts a line, even if it is wider than the frame.
				if ( i == 0 ) {
					line = word;
					length = GetWordWidth (word);
				}
				else if ( length + GetWordWidth (word) + GetSpaceWidth () <= frameWidth ) {
					if ( length > 0 ) {
						line += ' ';
						length += GetSpaceWidth ();
					}
					line += word;
					length += GetWordWidth (word);
				}
				else {
					if ( m_wrappedText.Length > 0 )
						m_wrappedText += '\n';
					m_wrappedText += line;
					line = word;
					length = GetWordWidth (word);
				}
			}
			// Flushes the last line, which the loop never appends itself.
			if ( length > 0 ) {
				if ( m_wrappedText.Length > 0)
					m_wrappedText += '\n';
				m_wrappedText += line;
			}

			// To reset the line
			textMesh.text = m_wrappedText;

			// Text is to gigantic for even the small stuff
			// NOTICE that this will only run if it's on multiline
			if (textMesh.GetComponent<Renderer> ().bounds.size.y > frameHeight && textMesh.fontSize > 1) {
				// Shrink one size and rewrap until the wrapped block is no taller than
				// frameHeight, or size 1 is reached.
				textMesh.fontSize -= 1;
				SetText ();
			}
		}
		else if ( textMesh.GetComponent<Renderer> ().bounds.size.x > frameWidth && textMesh.fontSize > 1 ) {
			textMesh.fontSize -= 1;
			SetText ();
		}
	}

	/// <summary>
	/// Measures the space as width("a a") minus width("aa"). If those are 0.30 and 0.22, a space is
	/// 0.08. It also leaves textMesh.text overwritten.
	/// </summary>
	private float GetSpaceWidth() {
		textMesh.text = "a a";
		float length = textMesh.GetComponent<Renderer>().bounds.size.x;
		length -= GetWordWidth ("aa");
		return length;
	}

	private float GetWordWidth(string word) {
		textMesh.text = word;
		return textMesh.GetComponent<Renderer>().bounds.size.x;
	}

	// Representation of the frames
	public void OnDrawGizmos() {

		Vector3 topLeft		= transform.position;
		Vector3 topRight	= topLeft;
		Vector3 bottomLeft	= topLeft;
		Vector3 bottomRight	= topLeft;

		switch (alignment) {
		case TextAlignment.Left:
			topRight.x += frameWidth;
			bottomRight.x += frameWidth;
			break;
		case TextAlignment.Center:
			topLeft.x -= frameWidth/2;
			bottomLeft.x -= frameWidth/2;
			topRight.x += frameWidth/2;
			bottomRight.x += frameWidth/2;
			break;
		case TextAlignment.Right:
			topLeft.x -= frameWidth;
			bottomLeft.x -= frameWidth;
			break;
		}

		if (!oneLiner) {
			bottomLeft.y -= frameHeight;
			bottomRight.y -= frameHeight;
		}

		// This will be the frame with witch a line will
		// indecate to the reader how much "space" you're allowed to use
		Gizmos.color = Color.red;
		Gizmos.DrawLine (topLeft, topRight);
		Gizmos.DrawLine (topRight, bottomRight);
		Gizmos.DrawLine (bottomRight, bottomLeft);
		Gizmos.DrawLine (bottomLeft, topLeft);
	}
}
