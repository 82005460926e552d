// Stands in for the NativeShare plugin: prints what it would share or promote.
using System;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public void ShowPromotion() { Console.WriteLine("Promotion"); }
	public void ShareOnePhotoWithText(string text, string image) { Console.WriteLine("Share: " + text + " [" + image + "]"); }
	public void ShareScreenshotWithText(string text, string image) { ShareOnePhotoWithText(text, image); }
}
