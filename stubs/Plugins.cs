// Plain stand-ins for the pieces beside the engine that src/ names: the URP 2D Light2D and
// PixelPerfectCamera (UnityEngine.Experimental.Rendering.Universal), the XInputDotNetPure
// gamepad (SetVibration keeps the last values), and the namespaces the scripts only name in
// `using` (UnityEngine.Audio, UnityEngine.UIElements, UnityEngine.Experimental.Rendering, TMPro).
namespace UnityEngine.Audio { /* only here so that the namespace exists */ internal static class NamespaceMarker { } }
namespace UnityEngine.UIElements { /* only here so that the namespace exists */ internal static class NamespaceMarker { } }
namespace UnityEngine.Experimental.Rendering { /* only here so that the namespace exists */ internal static class NamespaceMarker { } }
namespace TMPro { /* only here so that the namespace exists */ internal static class NamespaceMarker { } }

namespace UnityEngine.Experimental.Rendering.Universal
{
	public class Light2D : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class PixelPerfectCamera : Behaviour
	{
		public int assetsPPU { get; set; } = 100;
	}
}

namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		/// <summary>The last motor values set, for the host to read.</summary>
		public static float LeftMotor { get; private set; }
		public static float RightMotor { get; private set; }
		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			LeftMotor = leftMotor;
			RightMotor = rightMotor;
		}
	}
}
