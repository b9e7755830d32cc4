// Stand-in for the two engine rendering types the post-processing context carries (the engine stand-in has none; src/ never names them): nothing executes them.
namespace UnityEngine.Rendering
{
	/// <summary>
	/// A list of rendering commands; nothing records or runs it.
	/// </summary>
	public class CommandBuffer
	{
	}

	/// <summary>
	/// Names a render target.
	/// </summary>
	public struct RenderTargetIdentifier
	{
	}
}
