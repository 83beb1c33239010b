// The start: loads the splash scene, then reads commands, one a line, until the input ends or the
// game quits, and prints the screen after each:
//   wait SECONDS                          runs frames
//   PATH Component.Member [VALUES]        calls a public method, or sets a public field or property,
//                                         then runs a frame
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Splash");
		PrintScreen();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
			PrintScreen();
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		if (words[0] == "wait")
		{
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}
		GameObject target = GameObject.Find(words[0]);
		if (target == null) throw new ArgumentException(words[0] + " is not on the screen");
		string[] member = words[1].Split('.');
		Component component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == member[0]);
		if (component == null) throw new ArgumentException(words[0] + " has no " + member[0]);
		string[] values = words.Skip(2).ToArray();
		MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == member[1] && m.GetParameters().Length == values.Length);
		FieldInfo field = component.GetType().GetField(member[1]);
		PropertyInfo property = component.GetType().GetProperty(member[1]);
		if (method != null) method.Invoke(component, method.GetParameters().Select((p, i) => Parse(values[i], p.ParameterType)).ToArray());
		else if (field != null) field.SetValue(component, Parse(string.Join(" ", values), field.FieldType));
		else if (property != null) property.SetValue(component, Parse(string.Join(" ", values), property.PropertyType));
		else throw new ArgumentException(member[0] + " has no " + member[1] + " that takes " + values.Length + " values");
		// The screen shows what the next frame makes of the change.
		Engine.Frame();
	}

	static object Parse(string value, Type type)
	{
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Each active text as PATH: text.</summary>
	static void PrintScreen()
	{
		Console.WriteLine("[" + Engine.Scene + "]");
		foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			foreach (Component c in o.GetComponents<Component>())
			{
				string text = c is Text ? ((Text)c).text : c is TextMeshProUGUI ? ((TextMeshProUGUI)c).text : "";
				if (text != "") Console.WriteLine(o.transform.Path + ": " + text);
			}
		}
	}
}
