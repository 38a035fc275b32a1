// Stand-in for the game engine's UI text (the engine itself can't be had here): it only holds
// the string that would be drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
