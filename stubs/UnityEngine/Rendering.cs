// Stand-in for UnityEngine's renderer side: Renderer, Material, TextMesh, GUIText, GUITexture,
// Texture, Texture2D, AudioClip, AudioSource and TextAsset. Nothing is drawn or heard; the host
// prints the texts and reads the sources.
namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material();
			copy.material.color = material.color;
			copy.material.mainTexture = material.mainTexture;
			return copy;
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class GUITexture : Behaviour
	{
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			name = "Texture2D " + width + "x" + height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;

		// Makes a "One shot audio" object that goes when the clip has played.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject shot = new GameObject("One shot audio");
			shot.transform.position = position;
			AudioSource source = shot.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			Engine.At(Time.time + clip.length, () => Object.Destroy(shot));
		}
	}
}
