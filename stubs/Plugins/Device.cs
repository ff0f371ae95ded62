// Stand-in for the phone's camera, photo library, gallery and mail app. The picker waits for the host's answer
// (Pick or Cancel); the gallery and the outbox are folders under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class Device
{
	static Action<string> picked;
	static Action cancelled;

	public static void OpenPicker(bool camera, Action<string> onPicked, Action onCancelled)
	{
		picked = onPicked;
		cancelled = onCancelled;
		Debug.Log(camera ? "device: camera open" : "device: photo library open");
	}

	// the user's answer at the picker
	public static void Pick(string path)
	{
		Action<string> answer = picked;
		picked = null;
		if(answer != null)
			answer(path);
	}

	public static void Cancel()
	{
		Action answer = cancelled;
		picked = null;
		cancelled = null;
		if(answer != null)
			answer();
	}

	public static void AddToGallery(string png)
	{
		string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "gallery")).FullName;
		string copy = Path.Combine(folder, "picture-" + Directory.GetFiles(folder).Length + ".png");
		File.Copy(png, copy);
		Debug.Log("device: saved to gallery " + copy);
	}

	public static void Mail(string to, string subject, string body, string attachment)
	{
		string text = "To: " + to + "\nSubject: " + subject + "\n\n" + body + "\n";
		string file = Outbox("mail", text, attachment == null ? null : File.ReadAllBytes(attachment));
		Debug.Log("device: mail composed " + file);
	}

	// writes a message, and its image beside it, into outbox/; returns the message's path
	public static string Outbox(string kind, string text, byte[] image)
	{
		string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "outbox")).FullName;
		string file = Path.Combine(folder, kind + "-" + Directory.GetFiles(folder, kind + "-*.txt").Length);
		if(image != null)
			File.WriteAllBytes(file + ".png", image);
		File.WriteAllText(file + ".txt", text);
		return file + ".txt";
	}
}
