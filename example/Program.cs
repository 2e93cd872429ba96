// The start: plays Unity's part. It registers the builders of the scenes "Main" and "Game", loads
// "Main", then runs frames for the commands read from standard input:
//   tap X Y   a finger at pixel X, Y (0, 0 bottom left): it begins in one frame and ends in the next
//   wait S    S seconds of frames, 60 a second
//   back      the phone's back key held for one frame
//   show      a line for each sprite and text on screen: name, screen position, sprite and colour or text
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while(!Host.QuitCalled && (line = Console.ReadLine()) != null)
			Run(line);
	}

	// Registers the scenes, loads "Main" and runs its first frame.
	public static void Start()
	{
		Host.RegisterScene("Main", Scenes.BuildMain);
		Host.RegisterScene("Game", Scenes.BuildGame);
		Host.LoadScene("Main");
		Host.Frame();
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return;
		switch(words[0])
		{
		case "tap":
			Tap(Number(words[1]), Number(words[2]));
			break;
		case "wait":
			for(int i = (int)Math.Round(Number(words[1]) * 60); i > 0 && !Host.QuitCalled; i--)
				Host.Frame();
			break;
		case "back":
			Host.SetInput(null, KeyCode.Escape);
			Host.Frame();
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("commands: tap X Y, wait S, back, show");
			break;
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// The touch begins in one frame and ends in the next; one more frame lets a scene it loaded start.
	static void Tap(float x, float y)
	{
		foreach(TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Host.SetInput(new[] { new Touch { position = new Vector2(x, y), phase = phase } });
			Host.Frame();
		}
		Host.Frame();
	}

	static void Show()
	{
		Camera cam = Camera.main;
		foreach(Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.enabled))
		{
			Vector3 p = cam.WorldToScreenPoint(r.bounds.center);
			string where = r.name + " (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ") ";
			SpriteRenderer sprite = r as SpriteRenderer;
			TextMesh text = r.GetComponent<TextMesh>();
			if(sprite != null && sprite.sprite != null)
				Console.WriteLine(where + "sprite " + sprite.sprite.name + " " + sprite.color);
			else if(text != null)
				Console.WriteLine(where + "text \"" + text.text.Replace("\n", "\\n") + "\"");
		}
	}
}
