// Stand-in for the SpriteColorFX sprite outline effect: it keeps the outline colour, nothing is drawn.
using UnityEngine;

namespace SpriteColorFX
{
	public sealed class SpriteColorOutline : MonoBehaviour
	{
		public Color outlineColor;
	}
}
