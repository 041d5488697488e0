// Stand-in for the MEC coroutine package: imported by the scripts, nothing of it used.
namespace MEC {
	internal static class Timing {
	}
}
