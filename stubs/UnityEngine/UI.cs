// Stands in for Unity's uGUI (UnityEngine.UI Graphic, Text, Image), text enums, mesh filter and audio mixer: plain holders of what is set on them.
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
	public enum FontStyle { Italic = 2 }
	public enum AudioRolloffMode { Linear = 1 }
	public class Mesh : Object { public Bounds bounds { get; set; } }
	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}
	public partial class AudioSource
	{
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
	public class AudioMixer : Object
	{
		public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new[] { new AudioMixerGroup { name = subPath } }; }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}
	public class Image : Graphic { }
}
