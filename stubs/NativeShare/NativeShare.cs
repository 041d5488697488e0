// Stand-in for the phone's share sheet (NativeShare): prints what would be shared.
using UnityEngine;

public class NativeShare : MonoBehaviour {
	public void ShareScreenshotWithText(string text) {
		System.Console.WriteLine("[share] screenshot with text: " + text);
	}

	public void ShareText(string title, string subject, string chooserTitle, string body) {
		System.Console.WriteLine($"[share] {title} | {subject} | {chooserTitle} | {body}");
	}
}
