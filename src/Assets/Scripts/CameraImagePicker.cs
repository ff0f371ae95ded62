using UnityEngine;
using System;
using System.IO;

/**
 * 
 * Picks a photo from the camera or the picture library, and saves, mails or hands on screenshots of a screen area.
 * 
 **/
public class CameraImagePicker : MonoBehaviour {
	public event Action<string> imageTaken;
	//also raised after a screenshot went to the camera roll
	public event Action imageAborted;

	bool useCamera;
	string filename;

	public void UseCameraForCapture() {
		useCamera = true;
	}

	public void UsePictureLibrary() {
		useCamera = false;
	}

	public void PresentImagePicker(Rect rect) {
		Device.OpenPicker(useCamera, (path) => {
			if(imageTaken != null)
				imageTaken(path);
		}, () => {
			if(imageAborted != null)
				imageAborted();
		});
	}

	//the screen area between the world points min and max, scaled to width x height
	public void SaveScreenshotToFile(int width, int height, Vector3 min, Vector3 max) {
		Vector3 bl = Camera.main.WorldToScreenPoint(min);
		Vector3 ur = Camera.main.WorldToScreenPoint(max);
		Rect area = new Rect(bl.x, bl.y, ur.x - bl.x, ur.y - bl.y);
		Debug.Log(string.Format("screenshot of {0}x{1} pixels", (int)area.width, (int)area.height));
		Texture2D screen = new Texture2D((int)area.width, (int)area.height);
		screen.ReadPixels(area, 0, 0);
		screen.Apply();

		Texture2D shot = new Texture2D(width, height);
		for(int y = 0; y < height; y++) {
			for(int x = 0; x < width; x++) {
				shot.SetPixel(x, y, screen.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height));
			}
		}
		shot.Apply();
		filename = Path.Combine(Application.persistentDataPath, "screenshot.png");
		File.WriteAllBytes(filename, shot.EncodeToPNG());
	}

	public string GetFilename() {
		return filename;
	}

	public void SaveScreenshotToCameraRoll(int width, int height, Vector3 min, Vector3 max) {
		SaveScreenshotToFile(width, height, min, max);
		Device.AddToGallery(filename);
		if(imageAborted != null)
			imageAborted();
	}

	public void SendScreenshotEmail(int width, int height, Vector3 min, Vector3 max, string subject, string body) {
		SaveScreenshotToFile(width, height, min, max);
		Device.Mail(null, subject, body, filename);
	}

	public void sendDirectEmail(string address, string body) {
		Device.Mail(address, null, body, null);
	}
}
